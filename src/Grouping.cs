/*
 * Pairs a key with a sequence of elements as a LINQ grouping; enumeration goes straight to the
 * wrapped sequence, and Count is computed once and then cached.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Grouping<K1, K2> : IGrouping<K1, K2>, IEnumerable<K2>, IEnumerable, IReadOnlyCollection<K2>
{
	protected readonly IEnumerable<K2> Elements;

	private readonly K1 key;

	/// <summary>
	/// -1 marks the count as not yet computed; once cached, later changes to Elements do not change
	/// Count.
	/// </summary>
	protected int CachedCount = -1;

	public Grouping(K1 groupKey, IEnumerable<K2> elements)
	{
		key = groupKey;
		Elements = elements;
	}

	public K1 Key => key;

	public virtual int Count
	{
		get
		{
			if (CachedCount >= 0)
			{
				return CachedCount;
			}

			return CachedCount = Elements.Count();
		}
	}

	public IEnumerator<K2> GetEnumerator()
	{
		return Elements.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
}
