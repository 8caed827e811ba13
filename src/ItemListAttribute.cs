/*
 * Attribute carrying an array of T and enumerating over it.
 */
#pragma warning disable IDE0130

using System.Collections;
using System.Collections.Generic;

public class ItemListAttribute<T> : DescriptorAttribute, IEnumerable<T>
{
    private readonly T[] items;

    public ItemListAttribute(T item)
    {
        items = new[] { item };
    }

    /// <summary>
    /// Stores the caller's array as is, so Items and enumeration see later changes to it; a null
    /// array makes GetEnumerator throw.
    /// </summary>
    public ItemListAttribute(T[] items)
    {
        this.items = items;
    }

    public T[] Items => items;

    public IEnumerator<T> GetEnumerator()
        => ((IEnumerable<T>)Items).GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator()
        => GetEnumerator();
}
