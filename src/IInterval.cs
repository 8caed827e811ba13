/*
 * Gives intervals default members: a point test that is true when Start equals End, and pair and
 * tuple views that map the first item to Start and the second to End.
 */
using System;
using System.Runtime.CompilerServices;

public interface IInterval<T> : IUniformPair<T>, IValuePair<T, T>, ITuple, IBoundsPair<T, T>, IColorChannels<T>, IBounded2, ISpanSearcher<T>, IHasStart<T>, IStartable<T>, IEnd<T>, Checkable
    where T : IComparable<T>, IEquatable<T>
{
    public bool IsPoint()
    {
        return Start.Equals(End);
    }

    T IValuePair<T, T>.Item1 => Start;

    T IValuePair<T, T>.Item2 => End;

    T IStartable<T>.Beginning => Start;

    object ITuple.this[int index]
    {
        get
        {
            switch (index)
            {
                case 0:
                    return Start;
                case 1:
                    return End;
            }
            // Indexes other than 0 and 1 return null rather than throwing.
            return null;
        }
    }
}
