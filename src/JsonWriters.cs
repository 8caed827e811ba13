using System.Text.Json;

/// <summary>
/// Small writers for the program's JSON converters.
/// </summary>
public static class JsonWriters
{
    /// <summary>Writes <paramref name="values"/> as an array of strings named <paramref name="name"/>; writes nothing for null.</summary>
    public static bool TryWrite(Utf8JsonWriter writer, string name, IEnumerable<string>? values)
    {
        if (values is null) return false;
        writer.WriteStartArray(name);
        foreach (var value in values) writer.WriteStringValue(value);
        writer.WriteEndArray();
        return true;
    }
}
