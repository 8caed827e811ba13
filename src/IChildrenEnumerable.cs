/*
 * Makes a tree node enumerable by forwarding generic enumeration to its Children.
 */
using System.Collections;
using System.Collections.Generic;
public interface IChildrenEnumerable<out T>:ITreeNode<T>,IDisposableEntry,IAnnotated,IEnumerable<T>,IEnumerable where T:class,IDisposableEntry{IEnumerator<T> IEnumerable<T>.GetEnumerator()=>Children.GetEnumerator();}
