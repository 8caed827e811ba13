#nullable enable

/// <summary>
/// The members of <see cref="ArrayHelpers"/> that take an <see cref="IntegerRange{T}"/> of the array's indexes
/// (the default range takes the whole array).
/// </summary>
public static partial class ArrayHelpers {
	/// <summary>The selected values of the items within <paramref name="range"/>.</summary>
	public static TResult[] SelectRange<T, TResult>(T[] source, Func<T, TResult> selector, IntegerRange<int> range) {
		if (!CoreHelpers.TryGetArrayRange<int, T>(ref range, source, out var start, out _, out var count)) return [];
		var result = new TResult[count];
		for (var i = 0; i < count; i++) result[i] = selector(source[start + i]);
		return result;
	}

	/// <summary>The index of the first <paramref name="item"/> within <paramref name="range"/>, or -1.</summary>
	public static int IndexOfRange<T>(T[] source, T item, IntegerRange<int> range)
		=> CoreHelpers.TryGetArrayRange<int, T>(ref range, source, out var start, out _, out var count) ? Array.IndexOf(source, item, start, count) : -1;

	/// <summary>Whether an item within <paramref name="range"/> matches <paramref name="predicate"/>.</summary>
	public static bool AnyMatch<T>(T[] source, Func<T, bool> predicate, IntegerRange<int> range) {
		if (!CoreHelpers.TryGetArrayRange<int, T>(ref range, source, out var start, out var end, out _)) return false;
		for (var i = start; i <= end; i++) if (predicate(source[i])) return true;
		return false;
	}
}
