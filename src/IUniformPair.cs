using System;
using System.Runtime.CompilerServices;

/// <summary>
///     A pair of two values of the same type.
/// </summary>
/// <typeparam name="T">The type of both values.</typeparam>
public interface IUniformPair<T> : IValuePair<T, T>, ITuple, IBoundsPair<T, T>, IColorChannels<T>, IBounded2, ISpanSearcher<T> {
	static int IBounded2.GetCount() {
		return 2;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	bool ISpanSearcher<T>.TryCopyTo(Span<T> destination, out int written) {
		written = 0;
		if (destination.Length < 2) {
			return false;
		}

		T first = Item1;
		if (first is null) {
			return false;
		}

		T second = Item2;
		if (second is null) {
			return false;
		}

		destination[0] = first;
		destination[1] = second;
		written = 2;
		return true;
	}
}
