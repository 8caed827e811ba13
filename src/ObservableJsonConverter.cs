/*
 * JSON converter for ValidatedProperty<T> whose Write and Read both throw NotSupportedException,
 * so any value routed through it fails to serialize or deserialize.
 */
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;

public class ObservableJsonConverter<T> : JsonConverter<ValidatedProperty<T>>
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void Write(Utf8JsonWriter writer, ValidatedProperty<T> value, JsonSerializerOptions options) => throw new NotSupportedException();

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override ValidatedProperty<T> Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) => throw new NotSupportedException();
}
