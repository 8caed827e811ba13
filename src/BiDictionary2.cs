/*
 * Concrete BiDictionaryBase that keeps id-to-second values in a plain Dictionary and builds the
 * first-key-to-id index as a BidirectionalDictionary.
 */
using System.Collections.Generic;

public class BiDictionary2<S, K1, K2>
	: BiDictionaryBase<S, K1, K2, Dictionary<S, K2>, Dictionary<S, K1>, Dictionary<K1, S>>
{
	/// <summary>
	/// The inverse factory passes the K1 comparer before the S comparer, the reverse of the order
	/// it receives them in; a duplicate id in input makes the Dictionary constructor throw.
	/// </summary>
	public BiDictionary2(IEnumerable<(S Id, K1 First, K2 second)> input, IEqualityComparer<S> myCmpr = null,
		IEqualityComparer<K1> theirCmpr = null)
		: base((IEnumerable<KeyValuePair<S, K2>> items, IEqualityComparer<S> comparer) => new Dictionary<S, K2>(items, comparer), (
			IEnumerable<KeyValuePair<S, K1>> pairs, IEqualityComparer<S> idComparer, IEqualityComparer<K1> keyComparer) => new BidirectionalDictionary<K1, S>(pairs, keyComparer, idComparer), input, myCmpr, theirCmpr)
	{
	}
}
