using System.Buffers;

public static class ArrayHelpers
{
	/// <summary>Rents an array of at least <paramref name="minimumLength"/> items; dispose the result to give it back.</summary>
	public static PooledArray<T> RentWrapper<T>(int minimumLength, out T[] array, ArrayPool<T> pool = null, bool clearOnReturn = false)
	{
		pool ??= ArrayPool<T>.Shared;
		array = pool.Rent(minimumLength);
		return new PooledArray<T>(pool, array, clearOnReturn);
	}
}
