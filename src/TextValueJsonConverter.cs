using System;
using System.Globalization;
using System.Text.Json;

public sealed partial class TextValueJsonConverter<T>
{
    public override T Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        return reader.TokenType == JsonTokenType.Null ? default : T.Parse(reader.GetString(), CultureInfo.InvariantCulture);
    }
}
