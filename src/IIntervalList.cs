/*
 * Exposes an interval as a list indexed by long and enumerates it with a struct enumerator. The
 * enumerator reads through the indexer on every Current call, so it reflects the list as it stands
 * at each step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

public interface IIntervalList<T> : IInterval<T>, IUniformPair<T>, IValuePair<T, T>, ITuple, IBoundsPair<T, T>, IColorChannels<T>, IBounded2, ISpanSearcher<T>, IHasStart<T>, IStartable<T>, IEnd<T>, Checkable, IEnumerable<T>, IEnumerable
    where T : IComparable<T>, IEquatable<T>
{
    T this[long index] { get; }

    long Count { get; }

    IEnumerator<T> IEnumerable<T>.GetEnumerator()
    {
        return new Enumerator2(this);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return new Enumerator2(this);
    }

    public struct Enumerator2 : IEnumerator<T>, IEnumerator, IDisposable
    {
        private long index;
        private readonly IIntervalList<T> list;

        public Enumerator2(IIntervalList<T> list)
        {
            index = -1L;
            this.list = list;
        }

        public T Current => list[index];

        object IEnumerator.Current => Current;

        public bool MoveNext()
        {
            // Index starts at -1, so the first MoveNext lands on 0; a Count of 0 makes it return
            // false at once.
            index++;
            return index < list.Count;
        }

        public void Dispose()
        {
        }

        public void Reset()
        {
            index = -1L;
        }
    }
}
