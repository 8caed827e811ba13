/*
 * SelectItem that also holds a typed value. Its static comparison functions cover the pinned flag,
 * the value, the prefix, the sort key and the rank, and both ComparerFactory and the lazily built
 * sorters here reuse them. It also converts to and from TaggedValue.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;

public class TypedSelectItem<T> : SelectItem, IValueHolder<T>
{
	/// <summary>
	/// Same key order as SelectItem.MultiSort, but built from this class's comparers, which
	/// tolerate null items.
	/// </summary>
	public static MultiKeyComparer<TypedSelectItem<T>> MultiSort2 => field ??= new MultiKeyComparer<TypedSelectItem<T>>(
	[
		(CompareBySortKey, Direction.Ascending),
		(CompareByRank, Direction.Ascending),
		(CompareByName, Direction.Ascending)
	]);

	public static OrderedComparer<TypedSelectItem<T>> ValueSort => field ??= new OrderedComparer<TypedSelectItem<T>>(CompareValues, Direction.Ascending);

	public static OrderedComparer<TypedSelectItem<T>> RankSort2 => field ??= new OrderedComparer<TypedSelectItem<T>>(CompareByRank, Direction.Ascending);

	public static int CompareFlagged(TypedSelectItem<T> left, TypedSelectItem<T> right)
	{
		bool leftPinned = left is not null && EnumHelpers.HasFlags(left.Flags, ItemFlags.Pinned);
		bool rightPinned = right is not null && EnumHelpers.HasFlags(right.Flags, ItemFlags.Pinned);
		if (leftPinned == rightPinned)
		{
			return 0;
		}
		// Pinned items compare greater, so an ascending sort puts them last, and a null item
		// counts as unpinned. For example, a pinned left against an unpinned right gives 1.
		return leftPinned ? 1 : -1;
	}

	public static int CompareFlaggedReverse(TypedSelectItem<T> left, TypedSelectItem<T> right)
	{
		bool leftPinned = left is not null && EnumHelpers.HasFlags(left.Flags, ItemFlags.Pinned);
		bool rightPinned = right is not null && EnumHelpers.HasFlags(right.Flags, ItemFlags.Pinned);
		if (leftPinned == rightPinned)
		{
			return 0;
		}
		// Mirror of CompareFlagged: pinned items compare less, so they sort first.
		return leftPinned ? -1 : 1;
	}

	public static int CompareValues(TypedSelectItem<T> left, TypedSelectItem<T> right)
	{
		if (left is not null && right is not null)
		{
			// Comparer<T>.Default orders the values, so a T without IComparable support throws
			// when two non-null items are compared.
			return Comparer<T>.Default.Compare(left.Value3, right.Value3);
		}
		// When either item is null the pair compares equal, so null items are not pushed to either
		// end.
		return 0;
	}

	public static int CompareByName(TypedSelectItem<T> left, TypedSelectItem<T> right)
		=> string.Compare(left?.Prefix, right?.Prefix, StringComparison.InvariantCultureIgnoreCase);

	public static int CompareBySortKey(TypedSelectItem<T> left, TypedSelectItem<T> right)
		=> string.Compare(left?.SortKey, right?.SortKey, StringComparison.OrdinalIgnoreCase);

	public static int CompareByRank(TypedSelectItem<T> left, TypedSelectItem<T> right)
	{
		// A null left item compares equal to anything, while a null right item is treated as rank
		// 0. For example, left rank 3 against a null right gives 1.
		if (left is null)
		{
			return 0;
		}
		int rank = left.Rank;
		return rank.CompareTo(right?.Rank ?? 0);
	}

	public TypedSelectItem(TaggedValue<T> value, object data = null, object argument = null, string sortKey = null, int rank = 0, ItemFlags flags = default)
		: base(TaggedValue<T>.GetDetail(value), data, argument, sortKey, rank, flags)
	{
		Value3 = value.Value2;
	}

	public TypedSelectItem(string prefix, T value, string text = null, object data = null, object argument = null, string sortKey = null, int rank = 0, ItemFlags flags = default)
		: base(prefix, text, data, argument, sortKey, rank, flags)
	{
		Value3 = value;
	}

	[JsonPropertyName("")]
	public T Value3 { get; init; }

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static TaggedValue<T> ToTypedLegacy(TypedSelectItem<T> item) => new TaggedValue<T>(item.Value3, item.Prefix, item.Text);

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static TypedSelectItem<T> FromTypedLegacy(TaggedValue<T> value) => new TypedSelectItem<T>(value);
}
