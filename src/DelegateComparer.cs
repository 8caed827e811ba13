/*
 * Adapts a comparison delegate to the generic and non-generic comparer interfaces.
 */
using System;
using System.Collections;
using System.Collections.Generic;
public class DelegateComparer<T>(Func<T,T,int> comparer) : IComparerBridge<T>, IComparer<T>, IComparer{public int Compare(T? x,T? y)=>comparer(x!,y!);}
