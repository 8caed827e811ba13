/*
 * Wraps one value as a fixed, read-only list whose members are all explicit interface
 * implementations, so callers must go through an interface reference. Count is always 1, index 0
 * is the only valid position, and lookups compare through EqualityComparer<T>.Default. Every
 * method that would add, remove, insert, clear or assign throws NotSupportedException. Enumeration
 * uses a private enumerator that yields the item once.
 */
using System;

/// <summary>Provides a read-only list of one element.</summary>
/// <typeparam name="T">The type of the element contained in this list.</typeparam>
internal sealed class SingleItemList<T> : System.Collections.Generic.IReadOnlyList<T>, System.Collections.Generic.IReadOnlyCollection<T>, System.Collections.Generic.IList<T>, System.Collections.Generic.ICollection<T>, System.Collections.Generic.IEnumerable<T>, System.Collections.IList, System.Collections.ICollection, System.Collections.IEnumerable
{
    readonly T item;
    public SingleItemList(T @this) { item = @this; }
    /// <summary>
    /// Each call returns a new enumerator, so separate enumerations do not share a position.
    /// </summary>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => new SingleItemEnumerator(item);
    int System.Collections.ICollection.Count => 1;
    bool System.Collections.ICollection.IsSynchronized => false;
    /// <summary>
    /// The list itself serves as the lock object.
    /// </summary>
    object System.Collections.ICollection.SyncRoot => this;
    /// <summary>
    /// Writes only the item, at index; Array.SetValue throws when the index is out of range or the
    /// item's type does not fit the array.
    /// </summary>
    void System.Collections.ICollection.CopyTo(Array array, int index) => array.SetValue(item, index);
    /// <summary>
    /// Any index other than 0 throws IndexOutOfRangeException, not ArgumentOutOfRangeException.
    /// </summary>
    object System.Collections.IList.this[int index] { get => index == 0 ? item : throw new IndexOutOfRangeException(); set => throw new NotSupportedException(); }
    bool System.Collections.IList.IsFixedSize => true;
    bool System.Collections.IList.IsReadOnly => true;
    int System.Collections.IList.Add(object? value) => throw new NotSupportedException();
    void System.Collections.IList.Clear() => throw new NotSupportedException();
    /// <summary>
    /// The value is cast to T first, so a value of another type throws InvalidCastException instead
    /// of returning false, and null throws when T is a value type.
    /// </summary>
    bool System.Collections.IList.Contains(object? value) => System.Collections.Generic.EqualityComparer<T>.Default.Equals(item, (T)value!);
    /// <summary>
    /// Returns 0 when the value equals the item and -1 otherwise, after the same cast as Contains.
    /// </summary>
    int System.Collections.IList.IndexOf(object? value) => System.Collections.Generic.EqualityComparer<T>.Default.Equals(item, (T)value!) ? 0 : -1;
    void System.Collections.IList.Insert(int index, object? value) => throw new NotSupportedException();
    void System.Collections.IList.Remove(object? value) => throw new NotSupportedException();
    void System.Collections.IList.RemoveAt(int index) => throw new NotSupportedException();
    System.Collections.Generic.IEnumerator<T> System.Collections.Generic.IEnumerable<T>.GetEnumerator() => new SingleItemEnumerator(item);
    int System.Collections.Generic.IReadOnlyCollection<T>.Count => 1;
    T System.Collections.Generic.IReadOnlyList<T>.this[int index] => index == 0 ? item : throw new IndexOutOfRangeException();
    int System.Collections.Generic.ICollection<T>.Count => 1;
    bool System.Collections.Generic.ICollection<T>.IsReadOnly => true;
    void System.Collections.Generic.ICollection<T>.Add(T item) => throw new NotSupportedException();
    void System.Collections.Generic.ICollection<T>.Clear() => throw new NotSupportedException();
    bool System.Collections.Generic.ICollection<T>.Contains(T item) => System.Collections.Generic.EqualityComparer<T>.Default.Equals(this.item, item);
    /// <summary>
    /// Assigns a single slot; a bad index or a too-small array fails on the array's own bounds
    /// check.
    /// </summary>
    void System.Collections.Generic.ICollection<T>.CopyTo(T[] array, int arrayIndex) => array[arrayIndex] = item;
    bool System.Collections.Generic.ICollection<T>.Remove(T item) => throw new NotSupportedException();
    T System.Collections.Generic.IList<T>.this[int index] { get => index == 0 ? item : throw new IndexOutOfRangeException(); set => throw new NotSupportedException(); }
    int System.Collections.Generic.IList<T>.IndexOf(T item) => System.Collections.Generic.EqualityComparer<T>.Default.Equals(this.item, item) ? 0 : -1;
    void System.Collections.Generic.IList<T>.Insert(int index, T item) => throw new NotSupportedException();
    void System.Collections.Generic.IList<T>.RemoveAt(int index) => throw new NotSupportedException();

    private sealed class SingleItemEnumerator : IDisposable, System.Collections.Generic.IEnumerator<T>, System.Collections.IEnumerator
    {
        private readonly T item;
        /// <summary>
        /// False until the first MoveNext; this is the enumerator's only state.
        /// </summary>
        private bool moved;
        public SingleItemEnumerator(T @this) => item = @this;
        /// <summary>
        /// Returns the item whatever the position, even before MoveNext or after the end.
        /// </summary>
        object System.Collections.IEnumerator.Current => item;
        T System.Collections.Generic.IEnumerator<T>.Current => item;
        /// <summary>
        /// The first call sets moved and returns true; every later call returns false until Reset.
        /// </summary>
        bool System.Collections.IEnumerator.MoveNext() => !moved ? (moved = true) : false;
        void System.Collections.IEnumerator.Reset() => moved = false;
        /// <summary>
        /// Holds no resources, so disposal does nothing.
        /// </summary>
        void IDisposable.Dispose() { }
    }
}
