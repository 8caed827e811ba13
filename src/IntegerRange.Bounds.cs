using System;
using System.Runtime.CompilerServices;

// The rest of IntegerRange<T>: a range of positions whose ends may be open; a negative position counts from
// the end (-1 is the last item) and the end is inclusive.
public partial struct IntegerRange<T>
{
    static IntegerRange()
    {
        emptyRange = new IntegerRange<T>(T.Zero, T.Zero, false, false, true);
        unitRange = new IntegerRange<T>(T.Zero, T.Zero);
        fullRange = new IntegerRange<T>(T.Zero, T.Zero, false, false);
    }

    private IntegerRange(T end, T start, bool hasStart = true, bool hasEnd = true, bool isEmpty = false)
    {
        this.end = end;
        this.start = start;
        HasStart = hasStart;
        HasEnd = hasEnd;
        IsEmpty = isEmpty;
        IsSingle = hasStart && hasEnd && !isEmpty && start == end;
        IsFull = !hasStart && !hasEnd && !isEmpty;
    }

    static IntegerRange<T> IDefaultProvider<IntegerRange<T>>.Default => fullRange;

    public T Start => start;

    public T End => end;

    /// <summary>The range from <paramref name="first"/> to <paramref name="last"/>, both included; swapped when <paramref name="sort"/> is set and they are out of order.</summary>
    public static IntegerRange<T> FromValues(T first, T last, bool sort = false)
    {
        return sort && first > last ? new IntegerRange<T>(first, last) : new IntegerRange<T>(last, first);
    }

    /// <summary>The single position <paramref name="index"/>, or <paramref name="count"/> positions from it.</summary>
    public static IntegerRange<T> FromIndex(T index, T? count)
    {
        return count.HasValue ? FromCount(count.Value, index) : new IntegerRange<T>(index, index);
    }

    /// <summary><paramref name="count"/> positions from <paramref name="offset"/>, or up to it when it counts from the end.</summary>
    public static IntegerRange<T> FromCount(T count, T offset)
    {
        if (count <= T.Zero)
        {
            return emptyRange;
        }
        return T.IsNegative(offset) ? new IntegerRange<T>(offset, offset - count + T.One) : new IntegerRange<T>(offset + count - T.One, offset);
    }

    /// <summary><paramref name="length"/> positions from <paramref name="start"/>.</summary>
    public static IntegerRange<T> FromLength(T length, T start)
    {
        return FromCount(length, start);
    }

    /// <summary>The positions from <paramref name="start"/> to <paramref name="end"/>, or to the last one.</summary>
    public static IntegerRange<T> From(T start, T? end)
    {
        return end.HasValue ? new IntegerRange<T>(end.Value, start) : new IntegerRange<T>(T.Zero, start, true, false);
    }

    /// <summary>The positions between <paramref name="start"/> and <paramref name="end"/>, the end included when <paramref name="inclusive"/> is set.</summary>
    public static IntegerRange<T> Between(T start, T end, bool inclusive)
    {
        if (!inclusive)
        {
            if (end == start)
            {
                return emptyRange;
            }
            end -= T.One;
        }
        return new IntegerRange<T>(end, start);
    }

    private static T ToPosition(IndexBound<T> bound)
    {
        return bound.FromEnd ? -bound.Value : bound.Value;
    }

    private static IntegerRange<T> FromBound(IndexBound<T> bound)
    {
        T position = ToPosition(bound);
        return new IntegerRange<T>(position, position);
    }

    private static IntegerRange<T> FromBounds(IndexBound<T> start, IndexBound<T> end, ChannelKind kind)
    {
        T last = ToPosition(end);
        if (kind == ChannelKind.EndExclusive)
        {
            if (!end.FromEnd && end.Value == T.Zero)
            {
                return emptyRange;
            }
            last -= T.One;
        }
        return new IntegerRange<T>(last, ToPosition(start));
    }

    /// <summary>The range as start and exclusive end bounds.</summary>
    internal IndexRange<T> ToIndexRange()
    {
        IndexBound<T> first = !HasStart ? new IndexBound<T>(T.Zero) : T.IsNegative(start) ? new IndexBound<T>(-start, true) : new IndexBound<T>(start);
        IndexBound<T> last = IsEmpty ? first : !HasEnd ? new IndexBound<T>(T.Zero, true) : T.IsNegative(end) ? new IndexBound<T>(-(end + T.One), true) : new IndexBound<T>(end + T.One);
        return new IndexRange<T>(first, last);
    }

    /// <summary>
    /// Resolves the range against <paramref name="length"/> items: the first and last positions and their count.
    /// Ends outside the items are clamped unless <paramref name="strict"/> is set; false when nothing is left.
    /// </summary>
    private bool TryDecomposeCore(T length, out T first, out T last, out T count, out bool clamped, bool strict)
    {
        first = HasStart ? start : T.Zero;
        last = HasEnd ? end : length - T.One;
        count = T.Zero;
        clamped = false;
        if (IsEmpty)
        {
            return false;
        }
        if (T.IsNegative(first))
        {
            first += length;
        }
        if (T.IsNegative(last))
        {
            last += length;
        }
        if (T.IsNegative(first))
        {
            first = T.Zero;
            clamped = true;
        }
        if (last >= length)
        {
            last = length - T.One;
            clamped = true;
        }
        if (clamped && strict || first > last)
        {
            return false;
        }
        count = last - first + T.One;
        return true;
    }

    private string Format(Permissions options, string format, IFormatProvider formatProvider, string separator, bool enclosed)
    {
        if (IsEmpty)
        {
            return "";
        }
        string text = (HasStart ? start.ToString(format, formatProvider) : "") + (separator ?? "..") + (HasEnd ? end.ToString(format, formatProvider) : "");
        return enclosed || (options & Permissions.Enclosed) != 0 ? "[" + text + "]" : text;
    }

    public bool Equals(IntegerRange<T> other)
    {
        return start == other.start && end == other.end && HasStart == other.HasStart && HasEnd == other.HasEnd && IsEmpty == other.IsEmpty;
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(start, end, HasStart, HasEnd, IsEmpty);
    }
}
