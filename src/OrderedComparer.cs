/*
 * Compares or sorts items through a delegate, with a Direction that can be changed after
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
/// <summary>
/// Compare scales the delegate's result by Direction cast to sbyte. SortBy ignores that scaling and
/// picks a descending sort for any Direction other than Ascending.
/// </summary>
public sealed class OrderedComparer<T>(Func<T,T,int> comparer,Direction initialDirection=Direction.Ascending) : ISortable<T>, IComparer<T>{private readonly IComparer<T> innerComparer=new DelegateComparer<T>(comparer);private Direction direction=initialDirection;public int Compare(T? x,T? y)=>(sbyte)Direction*innerComparer.Compare(x,y);[JsonPropertyName("")]public Direction Direction{get=>direction;set=>direction=value;}public IOrderedEnumerable<T> SortBy(IEnumerable<T> source) { return Direction!=Direction.Ascending? source.OrderDescending(innerComparer) : source.Order(innerComparer); } }
