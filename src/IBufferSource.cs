/*
 * Sources that fill a span of any struct type, or try to read bytes and report how many were
 * written.
 */
using System;

public interface IBufferSource
{
	void Fill<T>(Span<T> buffer) where T : struct;

	bool TryRead(Span<byte> buffer, out int written);
}
