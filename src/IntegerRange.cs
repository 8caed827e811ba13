/*
 * Represents an integer range over a signed binary integer type, built from System Index and Range
 * values, tuples and pairs, with equality, text formatting and JSON conversion through its
 * converter factory. The static From methods route through FromValues, FromBound or FromBounds.
 * All three text methods call the same Format with different options.
 */
using System;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;

[JsonConverter(typeof(JsonConverterFactoryImpl))]
public partial struct IntegerRange<T> : IEquatable<IntegerRange<T>>, IFormattableText, IFormattable, IDefaultProvider<IntegerRange<T>>, Checkable, IItemPair<IntegerRange<T>, T, T>
    where T : struct, IBinaryInteger<T>, IMinMaxValue<T>, ISignedNumber<T>
{
    private static readonly IntegerRange<T> emptyRange;
    private static readonly IntegerRange<T> fullRange;
    private static readonly IntegerRange<T> unitRange;

    private readonly T end;
    private readonly T start;

    public static IntegerRange<T> GetEmptyRange()
    {
        // Returns the shared static empty range, so each call yields the same value.
        return emptyRange;
    }

    public bool HasStart
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get;
    }

    public bool HasEnd
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get;
    }

    public bool IsEmpty
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get;
    }

    public bool IsSingle
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get;
    }

    public bool IsFull
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryDecompose(T value, out T first, out T second, out T third)
    {
        // Forwards to TryDecomposeCore, discarding its extra bool output and passing a default
        // final argument.
        return TryDecomposeCore(value, out first, out second, out third, out bool _, default);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IntegerRange<T> FromIndex(Index index)
    {
        return FromBound(IndexBound<T>.FromIndex(index));
    }

    public static IntegerRange<T> FromRange(Range range)
    {
        // ChannelKind.EndExclusive matches System.Range, whose end index is excluded.
        return FromBounds(IndexBound<T>.FromIndex(range.Start), IndexBound<T>.FromIndex(range.End), ChannelKind.EndExclusive);
    }

    public static Range ToRange(IntegerRange<T> range)
    {
        // Converts through IndexRange, so int overflow or a negative bound throws from the Index
        // conversion.
        return IndexRange<T>.ToRange(range.ToIndexRange());
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IntegerRange<T> FromTuple((T, T) values)
    {
        // The tuple, sorted-pair and number-pair factories all pass their two values in order,
        // with true as the third FromValues argument.
        return FromValues(values.Item1, values.Item2, true);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IntegerRange<T> FromBoundPair(SortedPair<T> pair)
    {
        return FromValues(pair.Min, pair.Max, true);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IntegerRange<T> FromLimitPair(NumberPair<T> pair)
    {
        return FromValues(pair.First, pair.Second, true);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object obj)
    {
        if (obj is IntegerRange<T> other)
        {
            return Equals(other);
        }
        // Any object other than a boxed IntegerRange<T>, including null, is unequal.
        return false;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsEqual(IntegerRange<T> left, IntegerRange<T> right)
    {
        return left.Equals(right);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsNotEqual(IntegerRange<T> left, IntegerRange<T> right)
    {
        return !IsEqual(left, right);
    }

    public override string ToString()
    {
        // Uses default options and the format string 0. with no provider.
        return Format(default, "0.", null, null, default);
    }

    public string ToString(string format, IFormatProvider formatProvider)
    {
        return Format(default, format, formatProvider, null, default);
    }

    public string FormatText(Permissions options = default, string format = null, IFormatProvider formatProvider = null)
    {
        return Format(options, format, formatProvider, null, default);
    }

    /// <summary>
    /// Serialization reads start as the first item and end as the second.
    /// </summary>
    T IItemPair<IntegerRange<T>, T, T>.SerializableItem1 => start;

    T IItemPair<IntegerRange<T>, T, T>.SerializableItem2 => end;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    static IntegerRange<T> IItemPair<IntegerRange<T>, T, T>.Create(T first, T second)
    {
        // Passes second before first to the constructor, the reverse of the parameter order.
        return new IntegerRange<T>(second, first);
    }
}
