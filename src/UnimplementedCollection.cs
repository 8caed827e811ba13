using System.Collections;
using System.Collections.Generic;

// The cursor members that UnimplementedCollection leaves to its subclasses.
public abstract partial class UnimplementedCollection<T0>
{
    public abstract T0 Start { get; }

    public abstract T0 End { get; }

    public abstract T0 Current { get; }

    public abstract bool HasCurrent { get; }

    public abstract int Index { get; }

    public abstract int Count { get; }

    public abstract T0 this[int index] { get; }

    public abstract T0 ResetCursor();

    public abstract T0 SeekTo(int index);

    public abstract bool Traverse();

    public abstract IEnumerator<T0> GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    T0 IHasStart<T0>.Start => Start;

    T0 IValueSource2<T0>.Value => Current;
}
