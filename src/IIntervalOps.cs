/*
 * Provides static comparison, containment and formatting helpers that take intervals as generic
 * parameters and read only their Start and End. Bounds are treated as inclusive, so the strict
 * before and after tests count touching intervals as neither. The scalar helpers take raw start,
 * end and value arguments instead of an interval. The formatting helpers share one layout of open,
 * start, suffix, separator, end, suffix and close.
 */
using System;
using System.Runtime.CompilerServices;

public interface IIntervalOps<T> : IInterval<T>, IUniformPair<T>, IValuePair<T, T>, ITuple, IBoundsPair<T, T>, IColorChannels<T>, IBounded2, ISpanSearcher<T>, IHasStart<T>, IStartable<T>, IEnd<T>, Checkable
    where T : IComparable<T>, IEquatable<T>
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IntervalEquals<TInterval, TOther>(TInterval interval, TOther other)
        where TInterval : IInterval<T>
        where TOther : IInterval<T>
    {
        if (other is null)
        {
            return false;
        }
        return interval.Start.Equals(other.Start) && interval.End.Equals(other.End);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int IntervalCompare<TInterval, TOther>(TInterval interval, TOther other)
        where TInterval : IInterval<T>
        where TOther : IInterval<T>
    {
        if (other is null)
        {
            // A null other returns -1, placing the interval before it.
            return -1;
        }
        int result = interval.Start.CompareTo(other.Start);
        if (result != 0)
        {
            return result;
        }
        // Ends compare in reverse, so on equal starts the longer interval sorts first: [1,9]
        // against [1,4] gives 4.CompareTo(9), which is negative.
        return other.End.CompareTo(interval.End);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool StartsAfter<TInterval, TOther>(TInterval interval, TOther other)
        where TInterval : IInterval<T>
        where TOther : IInterval<T>
    {
        // Strict test: [5,8] against [1,5] shares the point 5 and is not after it.
        return interval.Start.CompareTo(other.End) > 0;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool EndsBefore<TInterval, TOther>(TInterval interval, TOther other)
        where TInterval : IInterval<T>
        where TOther : IInterval<T>
    {
        return interval.End.CompareTo(other.Start) < 0;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool Overlaps<TInterval, TOther>(TInterval interval, TOther other)
        where TInterval : IInterval<T>
        where TOther : IInterval<T>
    {
        // True when the interval covers other with room on both sides, or starts inside other and
        // runs past its end. So [3,9] against [1,5] is true, while [0,4] and [2,4] against [1,5]
        // are false, and the result depends on argument order.
        if (interval.Start.CompareTo(other.Start) < 0 && interval.End.CompareTo(other.End) > 0)
        {
            return true;
        }
        if (interval.Start.CompareTo(other.Start) >= 0 && interval.Start.CompareTo(other.End) <= 0)
        {
            return interval.End.CompareTo(other.End) > 0;
        }
        return false;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool Encloses<TInterval, TOther>(TInterval interval, TOther other)
        where TInterval : IInterval<T>
        where TOther : IInterval<T>
    {
        // Mirrors Overlaps at the start side: true when the interval ends inside other and begins
        // before it. So [0,4] against [1,5] is true and [3,9] against it is false.
        if (interval.Start.CompareTo(other.Start) < 0 && interval.End.CompareTo(other.End) > 0)
        {
            return true;
        }
        if (interval.End.CompareTo(other.Start) >= 0 && interval.End.CompareTo(other.End) <= 0)
        {
            return interval.Start.CompareTo(other.Start) < 0;
        }
        return false;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int CompareToValue<TInterval>(TInterval interval, T value)
        where TInterval : IInterval<T>
    {
        // A null value returns -1, the same as a value above the interval.
        if (value is null)
        {
            return -1;
        }
        if (interval.End.CompareTo(value) < 0)
        {
            return -1;
        }
        if (interval.Start.CompareTo(value) > 0)
        {
            return 1;
        }
        // Reached only when value lies within the inclusive bounds; for [2,5], 7 gives -1, 1 gives
        // 1 and 5 gives 0.
        return 0;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsPointAt<TInterval>(TInterval interval, T value)
        where TInterval : IInterval<T>
    {
        if (value is null)
        {
            return false;
        }
        // Holds only for a single-point interval at value, e.g. [4,4] with 4.
        return interval.Start.Equals(interval.End) && interval.Start.Equals(value);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsNotPointAt<TInterval>(TInterval interval, T value)
        where TInterval : IInterval<T>
    {
        // Negation of IsPointAt, written without the null check.
        return !interval.Start.Equals(interval.End) || !interval.Start.Equals(value);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool StartsAbove<TInterval>(TInterval interval, T value)
        where TInterval : IInterval<T>
    {
        return interval.Start.CompareTo(value) > 0;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool EndsBelow<TInterval>(TInterval interval, T value)
        where TInterval : IInterval<T>
    {
        return interval.End.CompareTo(value) < 0;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsAbove<TInterval>(TInterval interval, T value)
        where TInterval : IInterval<T>
    {
        if (interval.Start.CompareTo(value) > 0)
        {
            return true;
        }
        // Besides a start strictly above value, a single point at value also counts, so [5,5] is
        // above 5 but [5,8] is not.
        return interval.Start.Equals(interval.End) && interval.Start.Equals(value);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsBelow<TInterval>(TInterval interval, T value)
        where TInterval : IInterval<T>
    {
        if (interval.End.CompareTo(value) < 0)
        {
            return true;
        }
        // Same rule from below: [5,5] is below 5, but [2,5] is not.
        return interval.Start.Equals(interval.End) && interval.Start.Equals(value);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected static string FormatPair<TInterval>(TInterval interval, string suffix = null, string separator = " - ", bool collapseSingle = false, string open = "[", string close = "]")
        where TInterval : IInterval<T>
    {
        // With collapseSingle a point prints as one value, e.g. [3,3] gives 3 plus the suffix; a
        // null suffix interpolates as nothing.
        if (collapseSingle && interval.IsPoint())
        {
            return $"{interval.Start}{suffix}";
        }
        // [3,7] with suffix s and the other defaults prints as [3s - 7s].
        return $"{open}{interval.Start}{suffix}{separator}{interval.End}{suffix}{close}";
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static string FormatRange<TValue>(TValue start, TValue end, string format, string suffix = null, string separator = "...", IFormatProvider formatProvider = null, bool collapseEqual = false, string open = "[", string close = "]")
        where TValue : T, IFormattable
    {
        // end is cast to T so that the IEquatable<T> comparison decides whether to collapse.
        bool collapse = collapseEqual && start.Equals((T)end);
        if (!string.IsNullOrEmpty(format))
        {
            if (collapse)
            {
                return start.ToString(format, formatProvider) + suffix;
            }
            // A non-empty format goes to each bound's ToString with formatProvider, e.g. 1 and 2
            // with D2 give [01...02]; without a format, formatProvider is not used.
            return $"{open}{start.ToString(format, formatProvider)}{suffix}{separator}{end.ToString(format, formatProvider)}{suffix}{close}";
        }
        if (collapse)
        {
            return $"{start}{suffix}";
        }
        return $"{open}{start}{suffix}{separator}{end}{suffix}{close}";
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static string FormatValues(T start, T end, string format, string suffix = null, string separator = "...", IFormatProvider formatProvider = null, bool collapseEqual = false, string open = "[", string close = "]")
    {
        // Formats only when format is non-empty and both bounds are IFormattable at run time;
        // otherwise it falls back to default interpolation and ignores formatProvider.
        if (!string.IsNullOrEmpty(format) && start is IFormattable formattableStart && end is IFormattable formattableEnd)
        {
            if (collapseEqual && start.Equals(end))
            {
                return formattableStart.ToString(format, formatProvider) + suffix;
            }
            return $"{open}{formattableStart.ToString(format, formatProvider)}{suffix}{separator}{formattableEnd.ToString(format, formatProvider)}{suffix}{close}";
        }
        if (collapseEqual && start.Equals(end))
        {
            return $"{start}{suffix}";
        }
        return $"{open}{start}{suffix}{separator}{end}{suffix}{close}";
    }

    /// <summary>Whether the interval from <paramref name="start"/> to <paramref name="end"/> is the single point <paramref name="value"/>.</summary>
    public static bool EqualsScalar<TValue>(TValue start, TValue end, TValue value)
        where TValue : T
    {
        return start.Equals(value) && end.Equals(value);
    }

    public static bool NotEqualsScalar<TValue>(TValue start, TValue end, TValue value)
        where TValue : T
    {
        // Any bound that differs from value makes this true.
        return !EqualsScalar(start, end, value);
    }

    /// <summary>Whether the interval ends below <paramref name="value"/>.</summary>
    public static bool LessThanScalar<TValue>(TValue start, TValue end, TValue value)
        where TValue : T
    {
        return end.CompareTo(value) < 0;
    }

    /// <summary>Whether the interval starts above <paramref name="value"/>.</summary>
    public static bool GreaterThanScalar<TValue>(TValue start, TValue end, TValue value)
        where TValue : T
    {
        return start.CompareTo(value) > 0;
    }

    public static bool LessThanOrEqualScalar<TValue>(TValue start, TValue end, TValue value)
        where TValue : T
    {
        // Only end is read: [1,5] against 5 is true, since the whole interval lies at or below 5.
        return end.CompareTo(value) <= 0;
    }

    public static bool GreaterThanOrEqualScalar<TValue>(TValue start, TValue end, TValue value)
        where TValue : T
    {
        // Only start is read: [5,9] against 5 is true.
        return start.CompareTo(value) >= 0;
    }
}
