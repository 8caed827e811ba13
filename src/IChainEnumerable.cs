/*
 * Enumerates a linked chain from its Beginning node, which is null for an empty chain.
 */
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// IsEmpty and enumeration both depend only on Beginning; when it is null, the shared empty
/// enumerator is returned.
/// </summary>
public interface IChainEnumerable<out T>:IEnumerable<T>,IEnumerable,IStartable<T>,Checkable where T:class,ILinkedNode<T>{bool IsEmpty=>Beginning==null;private IEnumerator<T> GetChainEnumerator(){if(Beginning!=null){return Beginning.GetEnumerator();}return EmptyEnumerator<T>.Instance;}IEnumerator<T> IEnumerable<T>.GetEnumerator()=>GetChainEnumerator();IEnumerator IEnumerable.GetEnumerator()=>GetChainEnumerator();}
