/*
 * Adds an index to the cursor so enumeration moves by seeking.
 */
using System;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// MoveNext seeks to Index+1 only while that index is below Count. For example, with Count 3 and
/// Index 2, it returns false and stays put.
/// </summary>
public interface IIndexedCursor<T>:ICursor<T>,ICursorOwner<T>,IReadOnlyCollection<T>,IEnumerable<T>,IEnumerable,IHasStart<T>,IStartable<T>,IEnd<T>,IRangeBounded<T>,IReadCursor<T>,IValueSource<T>,IValueSource2<T>,IStructuralTuple<T>,IReadOnlyListView<T>,IEnumerator<T>,IEnumerator,IDisposable,IItemList<T>,IListView<T>,IReadOnlyList<T> { T SeekTo(int index); int Index {get;} int IItemList<T>.Index=>Index; bool IEnumerator.MoveNext(){var next=Index+1;if(next<Count){_=SeekTo(next);return true;}return false;}}
