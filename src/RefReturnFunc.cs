#pragma warning disable 1591

#nullable enable

/// <summary>
/// A delegate that returns a reference to a value.
/// </summary>
/// <typeparam name="T">The type of the value.</typeparam>
public delegate ref T RefReturnFunc<T>();
