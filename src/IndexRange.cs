/*
 * Holds a start and an end IndexBound and converts to and from System.Range bound by bound,
 * through IndexBound's own Index conversions. Equality, hashing and text follow the same
 * field-by-field pattern as IndexBound.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Text;

internal struct IndexRange<T> : IEquatable<IndexRange<T>>
    where T : struct, IBinaryInteger<T>, IMinMaxValue<T>
{
    private readonly IndexBound<T> start;
    private readonly IndexBound<T> end;

    public IndexRange(IndexBound<T> start, IndexBound<T> end)
    {
        this.start = start;
        this.end = end;
    }

    public IndexBound<T> Start => start;

    public IndexBound<T> End => end;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Range ToRange(IndexRange<T> range)
    {
        // Overflow or negative-value exceptions from either bound's ToIndex propagate from here.
        return new Range(IndexBound<T>.ToIndex(range.Start), IndexBound<T>.ToIndex(range.End));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IndexRange<T> FromRange(Range range)
    {
        return new IndexRange<T>(IndexBound<T>.FromIndex(range.Start), IndexBound<T>.FromIndex(range.End));
    }

    public override string ToString()
    {
        var builder = new StringBuilder();
        builder.Append(Decoder2.Decode(""));
        builder.Append(Decoder2.Decode(""));
        if (PrintMembers(builder))
        {
            // PrintMembers always returns true, so the space is always added.
            builder.Append(' ');
        }
        builder.Append('}');
        return builder.ToString();
    }

    private bool PrintMembers(StringBuilder builder)
    {
        builder.Append(Decoder2.Decode(""));
        // Each bound prints through IndexBound.ToString, so its text nests inside this one.
        builder.Append(Start.ToString());
        builder.Append(Decoder2.Decode(""));
        builder.Append(End.ToString());
        return true;
    }

    public static bool IsNotEqual(IndexRange<T> left, IndexRange<T> right)
    {
        return !IsEqual(left, right);
    }

    public static bool IsEqual(IndexRange<T> left, IndexRange<T> right)
    {
        return left.Equals(right);
    }

    public override int GetHashCode()
    {
        // Only the start hash is multiplied, which makes the hash order-sensitive, so a range and
        // its swap usually hash differently.
        return EqualityComparer<IndexBound<T>>.Default.GetHashCode(start) * -1521134295 + EqualityComparer<IndexBound<T>>.Default.GetHashCode(end);
    }

    public override bool Equals(object obj)
    {
        return obj is IndexRange<T> other && Equals(other);
    }

    public bool Equals(IndexRange<T> other)
    {
        // Equal only when both bounds match in value and in from-end flag.
        return EqualityComparer<IndexBound<T>>.Default.Equals(start, other.start) && EqualityComparer<IndexBound<T>>.Default.Equals(end, other.end);
    }
}
