/*
 * Defines a cursor with a Start item, a Current item and a way to reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// Maps the inherited Beginning and Current members to Start and Current, and makes Reset call
/// ResetCursor and ignore its result. Dispose does nothing.
/// </summary>
public interface ICursor<T>:ICursorOwner<T>,IReadOnlyCollection<T>,IEnumerable<T>,IEnumerable,IHasStart<T>,IStartable<T>,IEnd<T>,IRangeBounded<T>,IReadCursor<T>,IValueSource<T>,IValueSource2<T>,IStructuralTuple<T>,IReadOnlyListView<T>,IEnumerator<T>,IEnumerator,IDisposable { T Start { get; } T Current { get; } T ResetCursor(); T IStartable<T>.Beginning=>Start; T IReadCursor<T>.Current=>Current; T IEnumerator<T>.Current=>Current; object IEnumerator.Current=>Current; void IEnumerator.Reset()=>ResetCursor(); void IDisposable.Dispose(){}}
