using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

/// <summary>
///     Provides helpers for comparing values and sequences.
/// </summary>
public static class CompareHelper {
	/// <summary>
	///     Returns the smaller of two values, or <paramref name="left" /> when they are equal.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static T Min<T>(T left, T right) where T : IComparable<T> {
		return left.CompareTo(right) > 0 ? right : left;
	}

	/// <summary>
	///     Returns the larger of two values, or <paramref name="right" /> when they are equal.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static T Max<T>(T left, T right) where T : IComparable<T> {
		return left.CompareTo(right) > 0 ? left : right;
	}

	/// <summary>
	///     Returns whether both values are <see langword="null" /> or both are not.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool SameNullness<T>(T left, T right) {
		return left is null ? right is null : right is not null;
	}

	/// <summary>
	///     Compares two spans item by item, then by length.
	/// </summary>
	public static int CompareSpans<TComparer, T>(TComparer comparer, ref T left, int leftLength, ref T right, int rightLength)
		where TComparer : IComparer<T> {
		int length = leftLength;
		if (length > rightLength) {
			length = rightLength;
		}

		for (int i = 0; i < length; i++) {
			int result = comparer.Compare(Unsafe.Add(ref left, i), Unsafe.Add(ref right, i));
			if (result != 0) {
				return result;
			}
		}

		return leftLength.CompareTo(rightLength);
	}

	/// <summary>
	///     Finds where two spans first differ; the default position when they are equal.
	/// </summary>
	public static ItemPosition FindFirstMismatch<TComparer, T>(TComparer comparer, ref T left, int leftLength, ref T right, int rightLength)
		where TComparer : IEqualityComparer<T> {
		if (leftLength != rightLength) {
			return new ItemPosition(StepState2.LengthMismatch, 0, 0, 0);
		}

		for (int i = 0; i < leftLength; i++) {
			if (!comparer.Equals(Unsafe.Add(ref left, i), Unsafe.Add(ref right, i))) {
				return new ItemPosition(StepState2.ItemMismatch, i, i, i);
			}
		}

		return default;
	}

	/// <summary>
	///     Compares two collections by count, then by their single items or their item lists.
	/// </summary>
	public static bool SequenceEquals<TCollection, T>(TCollection left, TCollection right,
		IReadOnlyList<T> leftItems, IReadOnlyList<T> rightItems,
		in T leftItem, in T rightItem, IEqualityComparer comparer)
		where TCollection : IReadOnlyCollection<T> {
		if (left.Count != right.Count) {
			return false;
		}

		if (leftItems is null && rightItems is null) {
			bool same = comparer is IEqualityComparer<T> typed
				? typed.Equals(leftItem, rightItem)
				: comparer is not null
					? comparer.Equals((object)leftItem, (object)rightItem)
					: EqualityComparer<T>.Default.Equals(leftItem, rightItem);
			return same;
		}

		if (leftItems is not null && rightItems is not null
			&& leftItems.SequenceEqual(rightItems, comparer as IEqualityComparer<T>)) {
			return true;
		}

		if (leftItems is null || leftItems.Count == 0) {
			return (rightItems?.Count ?? 0) == 0;
		}

		return false;
	}
}
