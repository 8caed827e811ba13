using System;
using System.Collections.Generic;

/// <summary>Dictionary with string keys compared ordinally, optionally ignoring case.</summary>
public class CaseOptionDictionary<T>(bool ignoreCase = false) : Dictionary<string, T>(ignoreCase
        ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal)
{
}
