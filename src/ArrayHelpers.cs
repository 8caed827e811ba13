using System.Buffers;

#nullable enable

/// <summary>
/// Small array helpers.
/// </summary>
public static partial class ArrayHelpers {
	public static bool IsNullOrEmptyArray<T>(T[]? array) => array is null || array.Length == 0;

	/// <summary>An array that holds just <paramref name="item"/>.</summary>
	public static T[] Single<T>(T item) => [item];

	/// <summary>Rents an array of at least <paramref name="minimumLength"/> items; dispose the result to give it back.</summary>
	public static PooledArray<T> RentWrapper<T>(int minimumLength, out T[] array, System.Buffers.ArrayPool<T>? pool = null, bool clearOnReturn = false)
	{
		pool ??= System.Buffers.ArrayPool<T>.Shared;
		array = pool.Rent(minimumLength);
		return new PooledArray<T>(pool, array, clearOnReturn);
	}
}
