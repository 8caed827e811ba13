/*
 * Grouping over a read-only list that adds indexing and reads Count from the list each time
 * instead of using the cached count.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ReadOnlyGrouping<K1, K2> : Grouping<K1, K2>, IGrouping<K1, K2>, IEnumerable<K2>, IEnumerable, IReadOnlyCollection<K2>, IReadOnlyList<K2>
{
	public ReadOnlyGrouping(K1 groupKey, IReadOnlyList<K2> elements)
		: base(groupKey, elements)
	{
	}

	/// <summary>
	/// The cast holds because Elements is readonly and the constructor takes only an IReadOnlyList.
	/// </summary>
	public K2 this[int index] => ((IReadOnlyList<K2>)Elements)[index];

	public override int Count => ((IReadOnlyCollection<K2>)Elements).Count;
}
