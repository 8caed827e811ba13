/*
 * Provides one Count, Clear and Remove that serve several collection interfaces.
 */
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// The explicit members route ICollection, IReadOnlyCollection and IRemovableCollection calls to
/// these single members. IsEmpty is true exactly when Count is zero.
/// </summary>
public interface IMutableCollection<T>:ICollection<T>,IReadOnlyCollection<T>,IEnumerable<T>,IEnumerable,IRemovableCollection<T>,Checkable { int Count { get; } bool IsEmpty=>Count==0; new void Clear(); new bool Remove(T item); int ICollection<T>.Count=>Count; int IReadOnlyCollection<T>.Count=>Count; void ICollection<T>.Clear()=>Clear(); void IRemovableCollection<T>.Clear()=>Clear(); bool ICollection<T>.Remove(T item)=>Remove(item); bool IRemovableCollection<T>.Remove(T item)=>Remove(item); }
