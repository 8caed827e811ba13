/*
 * Orders objects through the generic comparer; two nulls are equal.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
///     Implements <see cref="IComparer" /> through <see cref="IComparer{T}" />.
/// </summary>
public interface IComparerBridge<in T> : IComparer<T>, IComparer {
	int IComparer.Compare(object x, object y) {
		if (x == null && y == null) {
			return 0;
		}

		// Non-T values, null included, sort after any T and tie with each other.
		if (x is not T left) {
			return y is T ? 1 : 0;
		}

		if (y is not T right) {
			return -1;
		}

		return ((IComparer<T>)this).Compare(left, right);
	}
}
