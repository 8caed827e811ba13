using System;
using SC = System.StringComparison;

/// <summary>String-keyed dictionary using ordinal comparison that ignores case.</summary>
public class IgnoreCaseDictionary<T0>(Func<string, T0>? factory) : ComparisonDictionary<T0>(SC.OrdinalIgnoreCase, factory);
