using System.Text.Json;
using System.Text.Json.Serialization;

public sealed partial class PairJsonConverter<T, TFirst, TSecond>
{
    /// <summary>Reads the two-item array that <see cref="Write"/> writes.</summary>
    public override T Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        if (reader.TokenType != JsonTokenType.StartArray) throw new JsonException();
        reader.Read();
        TFirst first = JsonSerializer.Deserialize<TFirst>(ref reader, options)!;
        reader.Read();
        TSecond second = JsonSerializer.Deserialize<TSecond>(ref reader, options)!;
        reader.Read();
        if (reader.TokenType != JsonTokenType.EndArray) throw new JsonException();
        return T.Create(first, second);
    }
}
