/*
 * Keeps triples of id, first key and second value in two stores: Forward maps each id to its
 * second value, and InverseIndex links each first key with its id. Lookups by first key go through
 * InverseIndex to an id, then through Forward to the value. Adds write Forward before the index,
 * and removals drop the id from Forward before the key from the index. Enumeration walks Forward
 * and fetches each id's first key through InverseMap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public abstract partial class BiDictionaryBase<S, K1, K2, C23, C2_, C3_>
	: IReadOnlyCollection<(S Id, K2 second)>
	, IEnumerable<(S Id, K2 second)>
	, IMutableCollection<(S Id, K1 First, K2 second)>
	, ICollection<(S Id, K1 First, K2 second)>
	, IReadOnlyCollection<(S Id, K1 First, K2 second)>
	, IRemovableCollection<(S Id, K1 First, K2 second)>
	, Checkable
	, IReadOnlyDictionary<K1, K2>
	, IEnumerable<KeyValuePair<K1, K2>>
	, IReadOnlyCollection<KeyValuePair<K1, K2>>
	where C23 : IDictionary<S, K2>
	where C2_ : class, IDictionary<S, K1>
	where C3_ : class, IDictionary<K1, S>
{
	/// <summary>
	/// Maps each id to its second value; every enumeration in this class walks this store.
	/// </summary>
	protected readonly C23 Forward;

	protected readonly BiDictionary<K1, S, C3_, C2_> InverseIndex;

	/// <summary>
	/// Built once in the constructor around InverseIndex, so InverseMap returns the same accessor
	/// on every call.
	/// </summary>
	private readonly BiDictionary<K1, S, C3_, C2_>.KeyAccessor staticCache;

	protected BiDictionaryBase(
		Func<IEnumerable<KeyValuePair<S, K2>>, IEqualityComparer<S>, C23> bytesAllocator,
		Func<IEnumerable<KeyValuePair<S, K1>>, IEqualityComparer<S>, IEqualityComparer<K1>, BiDictionary<K1, S, C3_, C2_>> inverseFactory,
		IEnumerable<(S Id, K1 First, K2 second)> input,
		IEqualityComparer<S> myCmpr = null,
		IEqualityComparer<K1> theirCmpr = null)
	{
		// Null comparers fall back to the type's default equality, so both factories get a
		// non-null comparer.
		if (myCmpr == null)
		{
			myCmpr = EqualityComparer<S>.Default;
		}

		if (theirCmpr == null)
		{
			theirCmpr = EqualityComparer<K1>.Default;
		}

		// Input is enumerated twice, once for each store, so it must be re-enumerable and yield
		// the same triples on both passes.
		Forward = bytesAllocator(from @this in input
			select new KeyValuePair<S, K2>(@this.Id, @this.second), myCmpr);
		InverseIndex = inverseFactory(from @this in input
			select new KeyValuePair<S, K1>(@this.Id, @this.First), myCmpr, theirCmpr);
		staticCache = new BiDictionary<K1, S, C3_, C2_>.KeyAccessor(InverseIndex);
	}

	public BiDictionary<K1, S, C3_, C2_>.KeyAccessor InverseMap => staticCache;

	public IReadOnlyCollection<K1> InverseKeys => (IReadOnlyCollection<K1>)InverseMap.KeyList;

	public bool IsReadOnly => false;

	public K2 this[S key]
	{
		get
		{
			C23 primaryDictionary = Forward;
			return primaryDictionary[key];
		}
	}

	public K2 this[K1 key]
	{
		get
		{
			C23 primaryDictionary = Forward;
			// Two lookups: first key to id through InverseIndex, then id to value; a missing key
			// fails at whichever lookup misses it.
			return primaryDictionary[InverseIndex[key]];
		}
	}

	/// <summary>
	/// If Forward.Add rejects a duplicate id, the index is not touched.
	/// </summary>
	public void AddEntry(S id, K1 key, K2 value)
	{
		C23 primaryDictionary = Forward;
		primaryDictionary.Add(id, value);
		InverseIndex.AddByValue(id, key);
	}

	public bool TryGetForward(S id, out K2 theirtemp)
	{
		C23 primaryDictionary = Forward;
		return primaryDictionary.TryGetValue(id, out theirtemp);
	}

	/// <summary>
	/// theirtemp is set to default first so it has a value when the key is not in the index.
	/// </summary>
	public bool TryGetValue(K1 key, out K2 theirtemp)
	{
		theirtemp = default(K2);
		if (InverseIndex.TryGetValue(key, out var value))
		{
			C23 primaryDictionary = Forward;
			return primaryDictionary.TryGetValue(value, out theirtemp);
		}

		return false;
	}

	/// <summary>
	/// Only Id decides whether anything is removed, and second is never compared; First is removed
	/// from the index only after Id has left Forward.
	/// </summary>
	public bool Remove((S Id, K1 First, K2 second) fst)
	{
		C23 primaryDictionary = Forward;
		if (primaryDictionary.Remove(fst.Id))
		{
			InverseIndex.Remove(fst.First);
			return true;
		}

		return false;
	}

	public void Add((S Id, K1 First, K2 second) entry)
	{
		AddEntry(entry.Id, entry.First, entry.second);
	}

	/// <summary>
	/// Tests Id in Forward and First in the index separately, without checking that they belong to
	/// one entry or comparing second.
	/// </summary>
	public bool Contains((S Id, K1 First, K2 second) i)
	{
		C23 primaryDictionary = Forward;
		return primaryDictionary.ContainsKey(i.Id) && InverseIndex.ContainsKey(i.First);
	}

	public void CopyTo((S Id, K1 First, K2 second)[] array, int arrayIndex)
	{
		// Copies the triples into the array from arrayIndex on; AsSpan throws if arrayIndex is
		// past the array's end.
		SpanUtilities.CopyIntoSpan<(S Id, K1 First, K2 second)>(this, array.AsSpan(arrayIndex));
	}

	public IEnumerator<(S Id, K1 First, K2 second)> GetEnumerator()
	{
		foreach (var item in Forward)
		{
			// Each item costs one extra lookup through InverseMap to recover its first key.
			yield return (item.Key, InverseMap[item.Key], item.Value);
		}
	}

	IEnumerator<(S Id, K2 second)> IEnumerable<(S Id, K2 second)>.GetEnumerator()
	{
		foreach (var item in Forward)
		{
			yield return (item.Key, item.Value);
		}
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	/// <summary>
	/// Dictionary-style enumeration pairs each first key with its value, still in Forward's order.
	/// </summary>
	IEnumerator<KeyValuePair<K1, K2>> IEnumerable<KeyValuePair<K1, K2>>.GetEnumerator()
	{
		return GetInverseEntries();
	}

	public IEnumerator<KeyValuePair<S, K2>> GetForwardEntries()
	{
		foreach (var item in Forward)
		{
			yield return item;
		}
	}

	public IEnumerator<KeyValuePair<K1, K2>> GetInverseEntries()
	{
		foreach (var item in Forward)
		{
			yield return new KeyValuePair<K1, K2>(InverseMap[item.Key], item.Value);
		}
	}
}
