/*
 * JSON converter factory for types that are or derive from ValidatedProperty<T>: it walks the base
 * types to find that closed type and builds ConverterType over its T.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

public class ObservableConverterFactory : JsonConverterFactory
{
    public override bool CanConvert(Type typeToConvert) => FindObservableBaseType(typeToConvert) is not null;

    public override JsonConverter? CreateConverter(Type typeToConvert, JsonSerializerOptions options)
    {
        var instance = FindObservableBaseType(typeToConvert);
        if (instance is not null)
            return (JsonConverter?)Activator.CreateInstance(ConverterType.MakeGenericType(instance.GetGenericArguments()[0]), false);

        return null;
    }

    internal static Type? FindObservableBaseType(Type? type)
    {
        while (type != null)
        {
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(ValidatedProperty<>)) return type;
            type = type.BaseType;
        }

        return null;
    }

    protected virtual Type ConverterType => typeof(ObservableJsonConverter<>);
}
