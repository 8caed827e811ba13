/*
 * Routes untyped equality and hashing to the generic comparer when the values are T.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

/// <summary>
///     Implements <see cref="IEqualityComparer" /> through <see cref="IEqualityComparer{T}" />.
/// </summary>
public interface IEqualityBridge<in T> : IEqualityComparer<T>, IEqualityComparer {
	bool IEqualityComparer.Equals(object x, object y) {
		// Operands that are the same reference, or both null, are equal before any type check.
		if (x == y) {
			return true;
		}

		if (x is T left && y is T right) {
			return ((IEqualityComparer<T>)this).Equals(left, right);
		}

		return false;
	}

	int IEqualityComparer.GetHashCode(object obj) {
		if (obj is T value) {
			return ((IEqualityComparer<T>)this).GetHashCode(value);
		}

		// Other objects hash by identity, and null hashes to 0.
		return obj != null ? RuntimeHelpers.GetHashCode(obj) : 0;
	}
}
