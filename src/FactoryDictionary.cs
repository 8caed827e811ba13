/*
 * Provides three kinds of dictionary wrapper: dictionaries that fill a missing entry from a
 * factory on read, a two-way map that keeps a key-to-value and a value-to-key dictionary in step,
 * and a dictionary of per-key struct collections that can also be enumerated as groupings. Each
 * abstract base gets its concrete inner dictionary from a constructor delegate, so derived classes
 * only pick the dictionary type and pass comparers along. Counts, key lists and containment checks
 * go straight to the inner dictionaries. The bases add their own behaviour for indexer reads,
 * adds, and keeping both directions of the two-way map updated together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
/// <summary>
/// Indexer reads are served through ValueFactory. Explicit writes (the indexer setter and both Add
/// overloads) throw InvalidOperationException unless the instance was built with allowModification.
/// </summary>
public abstract class FactoryDictionaryBase<K, V, TDictionary> : IDictionary<K, V>, IReadOnlyDictionary<K, V> where TDictionary : class, IDictionary<K, V> 
{

	protected readonly TDictionary? Inner;
	protected readonly Func<K, V> ValueFactory;
	protected readonly IEqualityComparer<K> Comparer;
	/// <summary>
	/// Set once in the constructor; it gates the indexer setter and Add, and IsReadOnly reports its
	/// negation.
	/// </summary>
	protected readonly bool AllowAdd;
	protected FactoryDictionaryBase(Func<IEqualityComparer<K>, TDictionary> dictInit, Func<K, V> valueInit, IEqualityComparer<K>? comparer = null, bool allowModification = false)
	{
		// Checked before anything is assigned, so a null factory fails with ArgumentNullException
		// before dictInit runs.
		_ = valueInit ?? throw new ArgumentNullException(nameof(valueInit));
		ValueFactory = valueInit;
		Comparer = comparer ?? EqualityComparer<K>.Default;
		// dictInit receives the resolved comparer, so the inner dictionary matches keys the same
		// way Comparer does, including the default when none was passed.
		Inner = dictInit(Comparer);
		AllowAdd = allowModification;

	}

	public ICollection<K> Keys => Inner!.Keys;

	ICollection<V> IDictionary<K, V>.Values => Inner!.Values;

	IEnumerable<K> IReadOnlyDictionary<K, V>.Keys => Inner!.Keys;

	IEnumerable<V> IReadOnlyDictionary<K, V>.Values => Inner!.Values;

	public int Count => Inner!.Count;

	IEnumerator<KeyValuePair<K, V>> IEnumerable<KeyValuePair<K, V>>.GetEnumerator() => Inner!.GetEnumerator();
	IEnumerator IEnumerable.GetEnumerator() => Inner!.GetEnumerator();

	public bool ContainsKey(K key) => Inner!.ContainsKey(key);


	public bool TryGetValue(K key, out V value) => Inner!.TryGetValue(key, out value!);

	public virtual V this[K key]
	{
		// The getter never consults AllowAdd; lookups for any key go through
		// CollectionExtensions.GetOrAdd with ValueFactory, whether or not modification is allowed.
		get => CollectionExtensions.GetOrAdd((IDictionary<K, V>)Inner!, key, ValueFactory);
		set
		{
			if (!AllowAdd)
				throw new InvalidOperationException();
			Inner![key] = value;
		}
	}

	public bool Contains(KeyValuePair<K, V> item) => Inner!.Contains(item);

	public void CopyTo(KeyValuePair<K, V>[] array, int arrayIndex) => Inner!.CopyTo(array, arrayIndex);
	public void Clear() => Inner!.Clear();
	public void Add(K key, V value)
	{
		if (AllowAdd)
			Inner!.Add(key, value);
		else throw new InvalidOperationException();
	}
	public bool Remove(K key) => Inner!.Remove(key);
	public void Add(KeyValuePair<K, V> item)
	{
		if (AllowAdd)
			Inner!.Add(item);
		else throw new InvalidOperationException();
	}

	public bool Remove(KeyValuePair<K, V> item) => Inner!.Remove(item);

	public bool IsReadOnly => !AllowAdd;
}

/// <summary>
/// Binds the base to a plain Dictionary built with the resolved comparer.
/// </summary>
public sealed class FactoryDictionary<K, V> : FactoryDictionaryBase<K, V, Dictionary<K, V>>
{
	public FactoryDictionary(Func<K, V> valueInit, IEqualityComparer<K>? comparer = null, bool allowModification = false) : base(c => new (c), valueInit, comparer, allowModification) { }
}
public sealed class ConcurrentFactoryDictionary<K, V> : FactoryDictionaryBase<K, V, ConcurrentDictionary<K, V>>
{
	public ConcurrentFactoryDictionary(Func<K, V> valueInit, IEqualityComparer<K>? comparer = null, bool allowModification = false) : base(c => new (c), valueInit, comparer, allowModification) { }

	/// <summary>
	/// Replaces the base getter with ConcurrentDictionary.GetOrAdd. Under contention ValueFactory
	/// may run more than once for one key, but only one result is stored and returned to all
	/// callers. The setter reuses the base, so the AllowAdd check still applies.
	/// </summary>
	public override V this[K key]
	{
		get => Inner!.GetOrAdd(key, ValueFactory);
		set { base[key] = value; }
	}
}
/// <summary>
/// Keeps Forward (K to V) and Reverse (V to K) as mirror images; the add, set and remove members
/// update both, so a value can be found by key or a key by value.
/// </summary>
public abstract class BiDictionary<K, V, TDictionary1, TDictionary2> : IDictionary<K, V>, IReadOnlyDictionary<K, V>
	where TDictionary1 : class, IDictionary<K, V>
	where TDictionary2 : class, IDictionary<V, K>
{
	protected readonly IEqualityComparer<K> FirstComparer;
	protected readonly IEqualityComparer<V> SecondComparer;
	protected readonly TDictionary1 Forward;
	protected readonly TDictionary2 Reverse;

	/// <summary>
	/// The source pairs run value-first: each pair's Key becomes a Forward value and its Value a
	/// Forward key, while Reverse gets the pairs unchanged. For example, the pair ("a", 1) yields
	/// Forward[1] = "a" and Reverse["a"] = 1.
	/// </summary>
	protected BiDictionary(Func<IEnumerable<KeyValuePair<K, V>>, IEqualityComparer<K>, TDictionary1> dictInit, Func<IEnumerable<KeyValuePair<V, K>>, IEqualityComparer<V>, TDictionary2> rDictInit, IEnumerable<KeyValuePair<V, K>> dictionary, IEqualityComparer<K>? comparer = null, IEqualityComparer<V>? reverseComparer = null)
	{
		FirstComparer = comparer ?? EqualityComparer<K>.Default;
		SecondComparer = reverseComparer ?? EqualityComparer<V>.Default;

		//initialize internal dictionaries
		Forward = dictInit(dictionary.Select(c => new KeyValuePair<K, V>(c.Value, c.Key)), FirstComparer);
		Reverse = rDictInit(dictionary, SecondComparer);

	}

	/// <summary>
	/// Adopts the given dictionary as Forward and builds Reverse by swapping each entry, so {1:
	/// "a"} gives Reverse {"a": 1}.
	/// </summary>
	protected BiDictionary(TDictionary1 dictionary, Func<IEnumerable<KeyValuePair<V, K>>, IEqualityComparer<V>, TDictionary2> rDictInit, IEqualityComparer<V>? reverseComparer = null)
	{
		Forward = dictionary;
		var reversed = CollectionExtensions.ToDictionary(dictionary, c => c.Value, c => c.Key);
		var comparer = reverseComparer ?? EqualityComparer<V>.Default;
		SecondComparer = comparer;
		Reverse = rDictInit(reversed, comparer);

	}

	/// <summary>
	/// Adopts the given dictionary as Reverse and derives Forward by swapping each entry, using
	/// FirstComparer for Forward.
	/// </summary>
	protected BiDictionary(TDictionary2 dictionary, Func<IEnumerable<KeyValuePair<K, V>>, IEqualityComparer<K>, TDictionary1> dictInit, IEqualityComparer<K>? comparer = null)
	{
		Reverse = dictionary;
		var forward = CollectionExtensions.ToDictionary(dictionary, c => c.Value, c => c.Key);
		FirstComparer = comparer ?? EqualityComparer<K>.Default;
		Forward = dictInit(forward, FirstComparer);

	}

	public V this[K key]
	{
		get => Forward[key];
		set
		{
			// The old value's Reverse entry is dropped first; without it, reassigning key 1 from
			// "a" to "b" would leave Reverse["a"] still pointing at 1 next to the new
			// Reverse["b"].
			if (Forward.TryGetValue(key, out V old)) Reverse.Remove(old);
			Forward[key] = value;
			Reverse[value] = key;
		}

	}

	/// <summary>
	/// Despite the parameter name, the argument is a value; it is looked up in Reverse to return
	/// its key.
	/// </summary>
	public K GetKeyByValue(V key) => Reverse[key];

	public ICollection<K> Keys => Forward.Keys;

	ICollection<V> IDictionary<K, V>.Values => Forward.Values;

	IEnumerable<K> IReadOnlyDictionary<K, V>.Keys => Forward.Keys;

	IEnumerable<V> IReadOnlyDictionary<K, V>.Values => Forward.Values;

	public int Count => Forward.Count;

	public bool IsReadOnly => ((IDictionary)Forward).IsReadOnly;

	public void AddForward(K key, V value)
	{
		Forward.Add(key, value);
		Reverse.Add(value, key);
	}
	public void Add(K key, V value) => AddForward(key, value);
	/// <summary>
	/// Takes its arguments value-first: AddReverse("a", 1) stores Reverse["a"] = 1 and Forward[1] =
	/// "a".
	/// </summary>
	public void AddReverse(V key, K value)
	{
		Reverse.Add(key, value);
		Forward.Add(value, key);
	}
	public void AddByValue(V key, K value) => AddReverse(key, value);
	public void AddPair(KeyValuePair<K, V> item)
	{
		Forward.Add(item.Key, item.Value);
		Reverse.Add(item.Value, item.Key);
	}
	public void Add(KeyValuePair<K, V> item) => AddPair(item);

	public void Clear()
	{
		Forward.Clear();
		Reverse.Clear();
	}

	public bool Contains(KeyValuePair<K, V> item) => Forward.Contains(item);

	public bool ContainsKey(K key) => Forward.ContainsKey(key);
	public void CopyTo(KeyValuePair<K, V>[] array, int arrayIndex) => ((ICollection<KeyValuePair<K, V>>)Forward).CopyTo(array, arrayIndex);

	public IEnumerator<KeyValuePair<K, V>> GetEnumerator() => Forward.GetEnumerator();

	/// <summary>
	/// The value has to be read before the key is removed, because it is the key of the matching
	/// Reverse entry. An absent key returns false with both dictionaries untouched.
	/// </summary>
	public bool RemoveByKey(K key)
	{
		if (!Forward.TryGetValue(key, out var value))
			return false;
		Forward.Remove(key);
		Reverse.Remove(value);
		return true;


	}
	public bool Remove(K key) => RemoveByKey(key);
	/// <summary>
	/// Contains checks Forward for both key and value, so a pair whose key maps to a different
	/// value returns false without removing anything. On success the result comes from the Reverse
	/// removal.
	/// </summary>
	public bool RemovePair(KeyValuePair<K, V> item)
	{
		if (!Contains(item)) return false;
		Forward.Remove(item.Key);
		return Reverse.Remove(item.Value);
	}
	public bool Remove(KeyValuePair<K, V> item) => RemovePair(item);
	public bool TryGetValue(K key, out V value) => Forward.TryGetValue(key, out value!);
	IEnumerator IEnumerable.GetEnumerator() => Forward.GetEnumerator();

	/// <summary>
	/// Lets callers read keys by value with indexer syntax and see Forward's keys through a
	/// CollectionView; KeyList builds a new view on each access.
	/// </summary>
	public class KeyAccessor
	{
		private BiDictionary<K, V, TDictionary1, TDictionary2> _dictionary;
		public KeyAccessor(BiDictionary<K, V, TDictionary1, TDictionary2> dictionary) => _dictionary = dictionary;
		public CollectionView<K> KeyList => new(_dictionary.Forward.Keys);
		public K this[V value] => _dictionary.GetKeyByValue(value);
	}
}
/// <summary>
/// Maps each key to a struct collection C held in Store, and also enumerates as one IGrouping per
/// key.
/// </summary>
public abstract class GroupingDictionaryBase<K, V, C> : System.Collections.Generic.IDictionary<K, C>, IEnumerable<IGrouping<K, V>> where C : struct, ICollection<V>, IIndexedCollection<V>
{
	protected readonly Dictionary<K, C> Store;
	private readonly bool _immutability;

	protected GroupingDictionaryBase(IEqualityComparer<K>? comparer)
	{
		_immutability = true;
		Store = new(comparer ?? EqualityComparer<K>.Default);
	}

	public ICollection<K> Keys => Store.Keys;
	public int Count => Store.Count;

	ICollection<C> IDictionary<K, C>.Values => Store.Values;

	bool ICollection<KeyValuePair<K, C>>.IsReadOnly => ((ICollection<KeyValuePair<K, SmallList<V>>>)(object)Store).IsReadOnly;

	/// <summary>
	/// C is a struct, so the getter returns a copy of the stored collection; replacing the stored
	/// one goes through the setter.
	/// </summary>
	C IDictionary<K, C>.this[K key] { get => Store[key]; set => Store[key] = value; }

	public void Add(K key, C value) => Store.Add(key, value);


	public bool ContainsKey(K key) => Store.ContainsKey(key);

	public bool Remove(K key) => Store.Remove(key);
	bool IDictionary<K, C>.TryGetValue(K key, out C value) => Store.TryGetValue(key, out value);



	void ICollection<KeyValuePair<K, C>>.Add(KeyValuePair<K, C> item) => ((ICollection<KeyValuePair<K, C>>)Store).Add(item);

	public void Clear() => Store.Clear();

	bool ICollection<KeyValuePair<K, C>>.Contains(KeyValuePair<K, C> item) => ((ICollection<KeyValuePair<K, C>>)Store).Contains(item);


	void ICollection<KeyValuePair<K, C>>.CopyTo(KeyValuePair<K, C>[] array, int arrayIndex) => ((ICollection<KeyValuePair<K, C>>)Store).CopyTo(array, arrayIndex);
	bool ICollection<KeyValuePair<K, C>>.Remove(KeyValuePair<K, C> item) => ((ICollection<KeyValuePair<K, C>>)Store).Remove(item);

	public IEnumerator<KeyValuePair<K, C>> GetEnumerator() => (IEnumerator<KeyValuePair<K, C>>)Store.GetEnumerator();

	IEnumerator IEnumerable.GetEnumerator() => Store!.GetEnumerator();

	/// <summary>
	/// Runs lazily: each grouping is built only when the enumerator reaches its key, from the
	/// ToList result of that key's collection looked up again in Store.
	/// </summary>
	IEnumerator<IGrouping<K, V>> IEnumerable<IGrouping<K, V>>.GetEnumerator()
	{
		foreach (var key in Store.Keys)
			yield return new ReadOnlyGrouping<K, V>(key, Store[key].ToList());



	}
}
/// <summary>
/// Concrete grouping dictionary that stores each key's items in a SmallList&lt;V&gt; and compares
/// keys with the default equality comparer.
/// </summary>
public class GroupingDictionary<K, V> : GroupingDictionaryBase<K, V, SmallList<V>>
{
	public GroupingDictionary() : base(null) { }
}
