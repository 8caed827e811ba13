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

    T IItemPair<TSelf, T, T>.SerializableItem1 => ((IInterval<T>)this).Start;

    T IItemPair<TSelf, T, T>.SerializableItem2 => ((IInterval<T>)this).End;
}
