/*
 * Pairs an integer with a from-end flag and converts it to System.Index, comparing and hashing by
 * both fields. The text form wraps the two members between decoded text pieces.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Text;

internal partial struct IndexBound<T> : IEquatable<IndexBound<T>>
    where T : struct, IBinaryInteger<T>, IMinMaxValue<T>
{
    private readonly T value;
    private readonly bool fromEnd;

    public IndexBound(T value, bool fromEnd = false)
    {
        this.value = value;
        this.fromEnd = fromEnd;
    }

    public T Value => value;

    public bool FromEnd => fromEnd;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Index ToIndex(IndexBound<T> bound)
    {
        // int.CreateChecked throws OverflowException when value does not fit an int, e.g. a long
        // of 3,000,000,000, and Index rejects negative values.
        return new Index(int.CreateChecked(bound.Value), bound.FromEnd);
    }

    public override string ToString()
    {
        var builder = new StringBuilder();
        builder.Append(Decoder2.Decode(""));
        builder.Append(Decoder2.Decode(""));
        // PrintMembers always returns true, so a space always comes before the closing brace.
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }
        builder.Append('}');
        return builder.ToString();
    }

    private bool PrintMembers(StringBuilder builder)
    {
        builder.Append(Decoder2.Decode(""));
        builder.Append(Value.ToString());
        builder.Append(Decoder2.Decode(""));
        builder.Append(FromEnd.ToString());
        return true;
    }

    public static bool IsNotEqual(IndexBound<T> left, IndexBound<T> right)
    {
        return !IsEqual(left, right);
    }

    public static bool IsEqual(IndexBound<T> left, IndexBound<T> right)
    {
        return left.Equals(right);
    }

    public override int GetHashCode()
    {
        // Multiplies the value hash before adding the flag hash, so both fields feed the result.
        return EqualityComparer<T>.Default.GetHashCode(value) * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(fromEnd);
    }

    public override bool Equals(object obj)
    {
        return obj is IndexBound<T> other && Equals(other);
    }

    public bool Equals(IndexBound<T> other)
    {
        return EqualityComparer<T>.Default.Equals(value, other.value) && EqualityComparer<bool>.Default.Equals(fromEnd, other.fromEnd);
    }
}
