/*
 * Enumerates a chain that can close into a ring back to this node.
 */
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// Unlike a plain chain walk, this one stops on returning to this node, so a ring A→B→A yields A
/// and B once each.
/// </summary>
public interface IRootedChain<T>:ILinkedNode<T>,IListed<T>,IAnnotated,IEnumerable<T>,IEnumerable,adw<T>,IValueSource2<T>,ace<T>,adu<T>,IStructuralTuple<T>,adv<T>,wu<T> where T:class,IRootedChain<T>{protected IEnumerator<T> CreateEnumerator2(){IValueSource2<T>? node=this;while(node!=null){yield return (T)node;node=node.Value;if(ReferenceEquals(node,this)){break;}}}IEnumerator<T> IEnumerable<T>.GetEnumerator()=>CreateEnumerator2();IEnumerator IEnumerable.GetEnumerator()=>CreateEnumerator2();}
