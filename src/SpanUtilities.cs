/*
 * Extension helpers for spans, arrays, memory and enumerables: building views and slices, copying
 * into lists or destination spans, counting, projecting, and joining items into strings. The array
 * helpers map null or empty input to an empty span or memory rather than throwing. The join
 * methods share one pattern: create a PooledCharBuffer, append each item followed by the
 * delimiter, rewind the last delimiter, build the string and release the buffer in a finally
 * block. The parameterised join and projection overloads hand extra arguments straight to the
 * converter, so callers can pass static lambdas instead of capturing state.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


#pragma warning disable CA1510

public static class SpanUtilities
{
    /// <summary>
    /// Takes the address of the first element without pinning, so the memory must already be fixed
    /// (stack or pinned buffer) while the address is used; an empty span gives zero.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe nint PinnedAddress<T>(
        this Span<T> span
        )
        => new IntPtr(Unsafe.AsPointer(ref span.GetPinnableReference()));

    /// <summary>
    /// The span aliases the variable itself, so writes through it change the variable.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Span<T> SingleElementSpan<T>(
        this ref T @ref
        ) where T : struct
        => MemoryMarshal.CreateSpan(ref @ref, 1);

    public static List<T> ToList<T>(
        this ReadOnlySpan<T> span
        )
    {
        // Capacity is at least 4, e.g. a 2-item span gets capacity 4 and a 10-item span capacity
        // 10; an empty span still returns a new empty list.
        var result = new List<T>(int.Max(span.Length, 4));

        if (span.IsEmpty)
            return result;

        // SetCount makes Count equal the length so the list's backing array can be filled with one
        // block copy instead of repeated Add calls.
        CollectionsMarshal.SetCount(result, span.Length);

        span.CopyTo(CollectionsMarshal.AsSpan(result));

        return result;
    }

    /// <summary>
    /// Null and empty arrays both give the default empty span.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ReadOnlySpan<T> AsReadOnlySpan<T>(
        this T[]? array
        )
        => array is { Length: > 0 }
            ? new ReadOnlySpan<T>(array)
            : default;

    /// <summary>
    /// Null or empty arrays return an empty span without checking start or length; for other arrays
    /// an out-of-range start or length throws ArgumentOutOfRangeException.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ReadOnlySpan<T> AsReadOnlySpanRange<T>(
        this T[]? array, int start, int length
        )
        => array is { Length: > 0 }
            ? new ReadOnlySpan<T>(array, start, length)
            : default;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ReadOnlyMemory<T> AsReadOnlyMemory<T>(
        this T[]? array
        )
        => array is { Length: > 0 }
            ? new ReadOnlyMemory<T>(array)
            : ReadOnlyMemory<T>.Empty;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ReadOnlySpan<T> ReadOnlyViewOf<T>(
        this Span<T> span
        )
        => span;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ReadOnlySpan<T> SliceReadOnly<T>(
        this Span<T> span, int start, int length
        )
        => ((ReadOnlySpan<T>)span).Slice(start, length);

    /// <summary>
    /// Passes the comparer, a reference to each span's first element and each length to
    /// CompareHelper.FindFirstMismatch; the generic comparer type lets a struct comparer be passed
    /// without boxing.
    /// </summary>
    public static ItemPosition CompareSequences<T, TEqualityComparer>(
        this ReadOnlySpan<T> span, ReadOnlySpan<T> other,
        TEqualityComparer equalityComparer
        ) where TEqualityComparer : IEqualityComparer<T>
        => CompareHelper.FindFirstMismatch(
            equalityComparer,
            ref MemoryMarshal.GetReference(span), span.Length,
            ref MemoryMarshal.GetReference(other), other.Length
            );

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ReadOnlySpan<T> SliceByRange<T>(
        this ReadOnlySpan<T> span,
        IntegerRange<int>? range, bool emptyRangeYieldsEmpty = true
        )
    {
        // A range that TryGetSlice rejects yields empty whatever emptyRangeYieldsEmpty says; the
        // flag only decides what a null range gives: empty when true, the whole span when false.
        if (range.HasValue)
            return span.TryGetSlice(range.Value, out var result)
                ? result
                : default;

        return emptyRangeYieldsEmpty
            ? default
            : span;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool TryGetSlice<T>(
        this ReadOnlySpan<T> span,
        IntegerRange<int> range, out ReadOnlySpan<T> result
        )
    {
        // An empty span fails even for an empty range; otherwise TryDecompose resolves the range
        // against the span length, and only start and length are used for the slice.
        if (span.IsEmpty || !range.TryDecompose(span.Length, out var start, out var end, out var length))
        {
            result = default;
            return false;
        }

        result = span.Slice(start, length);

        return true;
    }

    public static string JoinToString<T>(
        this ReadOnlySpan<T> span, string @delimiter = ", ",
        Func<T, string> converter = null
        )
    {
        if (span.IsEmpty)
            return "";

        // The capacity hint is 50 chars per item, e.g. 3 items start with 150.
        var sbMemory = new PooledCharBuffer(span.Length * 50);

        try
        {
            if (converter is not null)
                foreach (var value in span)
                {
                    sbMemory.AppendString(
                        converter(value)
                        );
                    sbMemory.AppendString(@delimiter);
                }

            else
                foreach (var value in span)
                {
                    sbMemory.AppendString(
                        value?.ToString()
                        );
                    sbMemory.AppendString(@delimiter);
                }

            // Every item is followed by the delimiter, so the last one is removed: [1, 2] with ",
            // " builds "1, 2, ", then rewinds 2 chars to "1, 2"; a null or empty delimiter needs
            // no rewind.
            if (@delimiter?.Length > 0)
                sbMemory.Rewind(@delimiter.Length);

            // The string is built before the finally block releases the pooled buffer, and that
            // release also runs if the converter throws.
            return sbMemory.ToString();
        }

        finally
        {
            sbMemory.Release();
        }
    }

    public static string JoinWithSelector<T, TParameter0, TParameter1, TParameter2>(
        this ReadOnlySpan<T> span, Func<T, TParameter0, TParameter1, TParameter2, string> converter,
        TParameter0 parameter0, TParameter1 parameter1, TParameter2 parameter2,
        string @delimiter = ", "
        )
    {
        if (span.IsEmpty)
            return "";

        var sbMemory = new PooledCharBuffer(span.Length * 50);

        try
        {
            // Same append-then-rewind scheme as JoinToString, with the three parameters handed to
            // the converter on every call.
            foreach (var value in span)
            {
                sbMemory.AppendString(
                    converter(value, parameter0, parameter1, parameter2)
                    );
                sbMemory.AppendString(@delimiter);
            }

            if (@delimiter?.Length > 0)
                sbMemory.Rewind(@delimiter.Length);

            return sbMemory.ToString();
        }

        finally
        {
            sbMemory.Release();
        }
    }

    public static string JoinWithSelectorArgs<T, TParameter0, TParameter1, TParameter2, TParameter3>(
        this ReadOnlySpan<T> span, Func<T, TParameter0, TParameter1, TParameter2, TParameter3, string> converter,
        TParameter0 parameter0, TParameter1 parameter1, TParameter2 parameter2,
        TParameter3 parameter3, string @delimiter = ", "
        )
    {
        if (span.IsEmpty)
            return "";

        var sbMemory = new PooledCharBuffer(span.Length * 50);

        try
        {
            // As above, with four parameters forwarded to the converter.
            foreach (var value in span)
            {
                sbMemory.AppendString(
                    converter(value, parameter0, parameter1, parameter2, parameter3)
                    );
                sbMemory.AppendString(@delimiter);
            }

            if (@delimiter?.Length > 0)
                sbMemory.Rewind(@delimiter.Length);

            return sbMemory.ToString();
        }

        finally
        {
            sbMemory.Release();
        }
    }

    public static int ProjectInto<T, TOut, TParameter0, TParameter1, TParameter2, TParameter3>(
        this ReadOnlySpan<T> span, Span<TOut> converted,
        Func<T, TParameter0, TParameter1, TParameter2, TParameter3, TOut> converter,
        TParameter0 parameter0, TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3
        )
    {
        // Only the overlap is converted, e.g. 5 sources into a 3-slot destination converts the
        // first 3 and returns 3; the remaining destination slots are left untouched.
        var length = int.Min(span.Length, converted.Length);

        for (int i = 0; i < length; i++)
            converted[i] = converter(span[i], parameter0, parameter1, parameter2, parameter3);

        return length;
    }

    public static int CountWhere<T>(
        this ReadOnlySpan<T> span,
        Func<T, bool> @delegate
        )
    {
        if (span.IsEmpty)
            return 0;

        int result = 0;

        for (int i = 0, j = span.Length; i < j; i++)
            if (@delegate(span[i]))
                result++;

        return result;
    }

    public static int CopyIntoSpan<T>(
        this IEnumerable<T>? enumerable,
        Span<T> destination
        )
    {
        if (enumerable is null || destination.IsEmpty)
            return 0;

        // Arrays and lists are copied as one block without enumerating; both copy the first
        // min(source count, destination length) items.
        if (enumerable is T[] array)
        {
            var length = int.Min(array.Length, destination.Length);

            if (length > 0)
                array.AsSpan(0, length).CopyTo(destination);

            return length;
        }

        if (enumerable is List<T> list)
        {
            if (list.Count > 0)
            {
                var length = int.Min(list.Count, destination.Length);

                CollectionsMarshal.AsSpan(list).Slice(0, length).CopyTo(destination);

                return length;
            }

            return 0;
        }

        // A source that reports a count of zero without enumerating returns at once.
        if (enumerable.TryGetNonEnumeratedCount(out var count) && count == 0)
            return 0;

        var innerEnumerator = enumerable.GetEnumerator();
        var i = 0;

        // MoveNext runs before the bounds check, so when the destination fills, the source is
        // advanced one element past the last copied item.
        while (innerEnumerator.MoveNext() && i < destination.Length)
            destination[i++] = innerEnumerator.Current;

        return i;
    }
}

#pragma warning restore CA1510
