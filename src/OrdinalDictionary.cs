using System;
using SC = System.StringComparison;

/// <summary>String-keyed dictionary using ordinal comparison.</summary>
public class OrdinalDictionary<T0> : ComparisonDictionary<T0>
{
    /// <summary>Creates the dictionary without a factory.</summary>
    public OrdinalDictionary() : base(SC.Ordinal, null) {
    }

    /// <summary>Creates the dictionary with a factory for missing keys.</summary>
    public OrdinalDictionary(Func<string, T0>? factory) : base(SC.Ordinal, factory) {
    }
}
