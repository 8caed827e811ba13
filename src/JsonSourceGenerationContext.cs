/*
 * Declares an abstract System.Text.Json serializer-context base, and an interface whose default
 * implementations turn both deserialization callbacks into no-ops.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

#pragma warning disable CA1825, CA2211
#pragma warning disable SYSLIB1220, SYSLIB1222

public abstract class AppJsonContext : JsonSerializerContext
{
    protected AppJsonContext(JsonSerializerOptions? options) : base(options)
    {
    }

    public static AppJsonContext Default { get; } = null!;
}

public interface IDeserializationHooks : IEditable, IUndoable, IJsonOnDeserialized, IJsonOnDeserializing
{
    /// <summary>
    /// An implementer that does not re-implement this callback gets the empty body, reachable only
    /// through the interface.
    /// </summary>
    void IJsonOnDeserializing.OnDeserializing()
    {
    }

    void IJsonOnDeserialized.OnDeserialized()
    {
    }
}
