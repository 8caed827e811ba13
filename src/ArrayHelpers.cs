#nullable enable

/// <summary>
/// Small array helpers.
/// </summary>
public static partial class ArrayHelpers {
	public static bool IsNullOrEmptyArray<T>(T[]? array) => array is null || array.Length == 0;

	/// <summary>An array that holds just <paramref name="item"/>.</summary>
	public static T[] Single<T>(T item) => [item];
}
