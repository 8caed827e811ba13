using System;
using System.Runtime.CompilerServices;

internal partial struct IndexBound<T>
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IndexBound<T> FromIndex(Index index)
    {
        return new IndexBound<T>(T.CreateChecked(index.Value), index.IsFromEnd);
    }
}
