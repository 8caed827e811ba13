// The cursor members of NavigableList under the names its interfaces give them.
partial class NavigableList<C0>
{
    C0 ICursor<C0>.Start => First;

    C0 IHasStart<C0>.Start => First;

    C0 IEnd<C0>.End => Last;

    bool IReadCursor<C0>.HasCurrent => Index2 >= 0 && Index2 < data.Count;

    C0 IValueSource2<C0>.Value => Current;

    int IIndexedCursor<C0>.Index => Index2;
}
