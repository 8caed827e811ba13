/*
 * Enumerates a singly linked chain by following each node's Value link.
 */
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// The walk starts at this node and ends at a null link. Each node is cast back to T, so every link
/// must point to a T.
/// </summary>
public interface ILinkedNode<T>:IListed<T>,IAnnotated,IEnumerable<T>,IEnumerable,adw<T>,IValueSource2<T> where T:class,ILinkedNode<T>{private IEnumerator<T> CreateEnumerator(){IValueSource2<T>? node=this;while(node!=null){yield return (T)node;node=node.Value;}}IEnumerator<T> IEnumerable<T>.GetEnumerator()=>CreateEnumerator();IEnumerator IEnumerable.GetEnumerator()=>CreateEnumerator();}
