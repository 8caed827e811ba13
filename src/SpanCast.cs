using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

public static class SpanCast
{
	public static ReadOnlySpan<T> Cast<T>(ReadOnlySpan<byte> bytes) where T : struct
		=> MemoryMarshal.Cast<byte, T>(bytes);

	/// <summary>The bytes seen as <typeparamref name="T"/> values.</summary>
	public static Span<T> jws<T>(Span<byte> bytes) where T : struct
		=> MemoryMarshal.Cast<byte, T>(bytes);

	/// <summary>Reads a <typeparamref name="T"/> from the start of <paramref name="bytes"/>, if they are long enough.</summary>
	public static bool TryRead<T>(ReadOnlySpan<byte> bytes, out T value) where T : struct
	{
		if (bytes.Length < Unsafe.SizeOf<T>())
		{
			value = default;
			return false;
		}

		value = MemoryMarshal.Read<T>(bytes);
		return true;
	}
}
