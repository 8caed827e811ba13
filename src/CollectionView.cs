/*
 * Wraps a caller's collection as a read-only view. Count and both enumerators forward to the
 * wrapped collection, so later changes to it show through the view.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>Read-only view over a collection.</summary>
public struct CollectionView<T>(ICollection<T>? collection) : IReadOnlyCollection<T>
{
    private readonly ICollection? untypedItems = null;
    /// <summary>
    /// A null collection is rejected here, so views made by this constructor always take the typed
    /// branch of each member.
    /// </summary>
    private readonly ICollection<T>? items = collection ?? throw new ArgumentNullException(Decoder2.Decode(""));

    public int Count {
        get => items?.Count ?? untypedItems!.Count;
    }

    /// <inheritdoc />
    public IEnumerator<T> GetEnumerator()
    {
        if (items is not null) {
            foreach (var item in items) {
                yield return item;
            }
        }
        else {
            foreach (T item in untypedItems!) {
                yield return item;
            }
        }
    }

    /// <inheritdoc />
    IEnumerator IEnumerable.GetEnumerator()
        => (items?.GetEnumerator() as IEnumerator) ??
        ((IEnumerable)untypedItems!).GetEnumerator();
}
