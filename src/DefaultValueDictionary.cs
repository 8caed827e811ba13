using System;
using System.Collections.Generic;

/// <summary>Dictionary which creates and stores a value for a missing key on lookup.</summary>
public class DefaultValueDictionary<T0, T1> : Dictionary<T0, T1> where T0 : notnull
{
    private readonly Func<T0, T1> defaultFactory;

    /// <summary>Creates the dictionary; without a factory, missing keys get the default value.</summary>
    public DefaultValueDictionary(IEqualityComparer<T0> comparer, Func<T0, T1>? factory = null) : base(comparer)
        => defaultFactory = factory ?? (static _ => default!);

    /// <summary>Factory creating the value for a missing key.</summary>
    public Func<T0, T1>? DefaultFactory => defaultFactory;

    /// <summary>Gets the value associated with the specified key, creating and storing it when missing.</summary>
    /// <returns>The stored or newly created value.</returns>
    public new T1 this[T0 key] {
        get => TryGetValue(key, out T1? v) ? v
                : base[key] = DefaultFactory!(key);
    }
}
