#pragma warning disable 1591

#nullable enable

/// <summary>
/// A delegate that validates a value.
/// </summary>
/// <param name="value">A value to validate.</param>
/// <returns>The validation result.</returns>
public delegate Result2<T1> ValidateFunc<in T0, T1>(T0? value)
    where T1 : class;
