using System;
using SC = System.StringComparison;

/// <summary>String-keyed dictionary using the given comparison, creating values for missing keys.</summary>
public class ComparisonDictionary<T0>(SC comparison = SC.Ordinal, Func<string, T0>? factory = null)
    : DefaultValueDictionary<string, T0>(StringComparer.FromComparison(comparison), factory)
{
    private readonly SC comparisonType = comparison;
}
