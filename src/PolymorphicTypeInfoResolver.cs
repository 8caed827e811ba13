/*
 * Extends the default System.Text.Json metadata resolver. When a type has an entry in a per-type
 * map, that entry becomes the type's polymorphism options as its metadata is built. The
 * constructor records an unknown-derived-type setting and an interface flag.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

/// <summary>
/// Type info resolver that applies registered <see cref="JsonPolymorphismOptions"/> per type.
/// </summary>
public class PolymorphicTypeInfoResolver : DefaultJsonTypeInfoResolver
{
    private readonly Dictionary<Type, JsonPolymorphismOptions> _map = new();
    private readonly JsonUnknownDerivedTypeHandling _unknown;
    private readonly bool _useInterface;

    /// <param name="unknown">polymorphic handler</param>
    /// <param name="useInterface">handle base types and interfaces</param>
    public PolymorphicTypeInfoResolver(JsonUnknownDerivedTypeHandling unknown = JsonUnknownDerivedTypeHandling.FailSerialization, bool useInterface = true)
    {
        _unknown = unknown;
        _useInterface = useInterface;
    }

    /// <inheritdoc />
    public sealed override JsonTypeInfo GetTypeInfo(Type type, JsonSerializerOptions options)
    {
        var info = base.GetTypeInfo(type, options);

        // The lookup needs an exact match on the requested type. A derived type gets the options
        // only if it has its own entry.
        if (_map.TryGetValue(info.Type, out var polymorphism))
        {
            info.PolymorphismOptions = polymorphism;
        }

        return info;
    }
}
