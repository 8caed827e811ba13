using System.Collections;
using System.Collections.Generic;

/// <summary>
///     An enumerable whose items are enumerables of the same kind.
/// </summary>
/// <typeparam name="T">The type of the items.</typeparam>
public interface IRecursiveEnumerable<out T> : IEnumerable<T>, IEnumerable where T : IEnumerable<T> {
	IEnumerator IEnumerable.GetEnumerator() {
		return ((IEnumerable<T>)this).GetEnumerator();
	}
}
