using System.Text.Json;
using System.Text.Json.Serialization;
using Xunit;

public class SettingsTests
{
    // A two-part value stored as a JSON array through the converter factory the settings' pair types use.
    [JsonConverter(typeof(JsonConverterFactoryImpl))]
    public readonly record struct Bounds<T>(T Low, T High) : IItemPair<Bounds<T>, T, T>
    {
        public T SerializableItem1 => Low;

        public T SerializableItem2 => High;

        public static Bounds<T> Create(T item1, T item2) => new(item1, item2);
    }

    [Fact]
    public void PairValuesRoundTripAsArraysAndMalformedArraysAreRefused()
    {
        string json = JsonSerializer.Serialize(new Bounds<int>(3, 7));
        Assert.Equal("[3,7]", json);
        Assert.Equal(new Bounds<int>(3, 7), JsonSerializer.Deserialize<Bounds<int>>(json));
        Assert.Throws<JsonException>(() => JsonSerializer.Deserialize<Bounds<int>>("[3,7,9]"));
    }
}
