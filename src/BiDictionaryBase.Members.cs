using System.Collections.Generic;

// The counts, the clearing and the read-only dictionary view (first key to second) of BiDictionaryBase.
public abstract partial class BiDictionaryBase<S, K1, K2, C23, C2_, C3_>
{
	public int Count => Forward.Count;

	public bool IsEmpty => Count == 0;

	public void Clear()
	{
		Forward.Clear();
		InverseIndex.Clear();
	}

	public bool ContainsKey(K1 key) => InverseIndex.ContainsKey(key);

	IEnumerable<K1> IReadOnlyDictionary<K1, K2>.Keys => InverseIndex.Keys;

	IEnumerable<K2> IReadOnlyDictionary<K1, K2>.Values => Forward.Values;
}
