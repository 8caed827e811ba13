/*
 * Adds interval arithmetic built on the bounds of two intervals. Each helper picks starts and ends
 * with the Lower and Upper comparisons and builds its result through the implementing type's
 * static Create3, so that one hook constructs every result. CreateInterval routes through Overlap,
 * and the serializable items read Start and End through the base interval view.
 */
using System;
using System.Numerics;
using System.Runtime.CompilerServices;

public interface IIntervalFactory<TSelf, T> : IIntervalOps<T>, IInterval<T>, IUniformPair<T>, IValuePair<T, T>, ITuple, IBoundsPair<T, T>, IColorChannels<T>, IBounded2, ISpanSearcher<T>, IHasStart<T>, IStartable<T>, IEnd<T>, Checkable,
    IOrderable<TSelf>, IComparable<TSelf>, IEquatable<TSelf>, IFactory<T, TSelf>, INamedTuple<TSelf, T>, IAddOps<TSelf, T>, IParser<TSelf, T>, IItemPair<TSelf, T, T>,
    IFactory<(T, T), TSelf>, IFactory2<(T, T), TSelf>, IDefaultProvider<TSelf>, IEqualityOperators<TSelf, TSelf, bool>, IComparisonOperators<TSelf, TSelf, bool>
    where TSelf : IIntervalFactory<TSelf, T>
    where T : IComparable<T>, IEquatable<T>
{
    static abstract TSelf Create3(T start, T end);

    /// <summary>The smallest interval that holds both intervals.</summary>
    public static TSelf Union(TSelf left, TSelf right)
    {
        // Takes the lower start and the upper end, e.g. [1,4] and [3,9] give [1,9]; disjoint
        // inputs such as [1,2] and [5,6] give [1,6], covering the gap.
        return TSelf.Create3(Lower(left.Start, right.Start), Upper(left.End, right.End));
    }

    /// <summary>The interval both intervals share, if any.</summary>
    public static MaybeValue<TSelf> Overlap(TSelf left, TSelf right)
    {
        T start = Upper(left.Start, right.Start);
        T end = Lower(left.End, right.End);
        // Start is the upper start and end is the lower end: [1,4] and [3,9] give [3,4], and
        // touching [1,3] and [3,5] give the point [3,3]. For [1,2] and [5,6], start 5 lies past
        // end 2, so the default, empty value comes back.
        return start.CompareTo(end) <= 0 ? new MaybeValue<TSelf>(TSelf.Create3(start, end)) : default;
    }

    /// <summary>The two intervals between the starts and between the ends of both intervals.</summary>
    public static (TSelf, TSelf) Split(TSelf left, TSelf right)
    {
        // For [1,4] and [3,9] this gives [1,3] and [4,9].
        return (TSelf.Create3(Lower(left.Start, right.Start), Upper(left.Start, right.Start)), TSelf.Create3(Lower(left.End, right.End), Upper(left.End, right.End)));
    }

    /// <summary>Adds two intervals end by end.</summary>
    public static TSelf AddComponents<TValue>(TValue startA, TValue endA, TValue startB, TValue endB)
        where TValue : T, System.Numerics.IAdditionOperators<TValue, TValue, TValue>
    {
        return TSelf.Create3(startA + startB, endA + endB);
    }

    /// <summary>The interval two intervals share, if any.</summary>
    public static MaybeValue<TSelf> CreateInterval<TValue>(TValue startA, TValue endA, TValue startB, TValue endB)
        where TValue : T
    {
        return Overlap(TSelf.Create3(startA, endA), TSelf.Create3(startB, endB));
    }

    /// <summary>The lower and the upper interval, taken end by end.</summary>
    public static (TSelf, TSelf) OrderComponents<TValue>(TValue startA, TValue endA, TValue startB, TValue endB)
        where TValue : T
    {
        return (TSelf.Create3(Lower(startA, startB), Lower(endA, endB)), TSelf.Create3(Upper(startA, startB), Upper(endA, endB)));
    }

    /// <summary>
    /// On ties both helpers return left.
    /// </summary>
    private static T Lower(T left, T right) => left.CompareTo(right) <= 0 ? left : right;

    private static T Upper(T left, T right) => left.CompareTo(right) >= 0 ? left : right;

    T IItemPair<TSelf, T, T>.SerializableItem1 => ((IInterval<T>)this).Start;

    T IItemPair<TSelf, T, T>.SerializableItem2 => ((IInterval<T>)this).End;
}
