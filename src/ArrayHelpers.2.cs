#nullable enable

public static partial class ArrayHelpers {
	/// <summary>
	/// The index of <paramref name="value"/> in the part of <paramref name="array"/> that <paramref name="range"/>
	/// names (the whole array for the default range), or -1 when it is not there.
	/// </summary>
	public static int IndexOfRange<T>(T[]? array, T value, IntegerRange<int> range) {
		if (array is null || !range.TryDecompose(array.Length, out var first, out var last, out var count) || count <= 0) return -1;
		return Array.IndexOf(array, value, first, last - first + 1);
	}
}
