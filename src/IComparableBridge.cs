using System;

/// <summary>
///     Implements <see cref="IComparable" /> through <see cref="IComparable{T}" />.
/// </summary>
public interface IComparableBridge<in T> : IComparable<T>, IComparable {
	int IComparable.CompareTo(object obj) {
		if (obj is T other) {
			return ((IComparable<T>)this).CompareTo(other);
		}

		return -1;
	}
}
