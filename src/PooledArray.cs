using System;
using System.Buffers;

/// <summary>An array rented from a pool; disposing it gives the array back.</summary>
public struct PooledArray<T> : IDisposable
{
	private readonly ArrayPool<T> pool;
	private readonly bool clearOnReturn;
	private T[] array;

	public PooledArray(ArrayPool<T> pool, T[] array, bool clearOnReturn)
	{
		this.pool = pool;
		this.array = array;
		this.clearOnReturn = clearOnReturn;
	}

	public void Dispose()
	{
		var rented = array;
		array = null;
		if (rented != null)
			pool.Return(rented, clearOnReturn);
	}
}
