/// <summary>
/// Keeps a forward and a reverse mutable dictionary, so every value must be unique as well as every
/// key, or building the reverse side fails.
/// </summary>
public class BidirectionalDictionary<TKey, TValue>
    : BiDictionary<TKey, TValue, Dictionary<TKey, TValue>, Dictionary<TValue, TKey>>
{
    #region Constructors

    /// <summary>
    /// Initializes a new <see cref="BidirectionalDictionary{TKey, TValue}"/> instance.
    /// </summary>
    /// <param name="collection">The collection of key-value pairs.</param>
    /// <param name="keyComparer">The equality comparer for the key.</param>
    /// <param name="valueComparer">The equality comparer for the value.</param>
    public BidirectionalDictionary(
        IEnumerable<KeyValuePair<TValue, TKey>> collection,
        IEqualityComparer<TKey>? keyComparer = null,
        IEqualityComparer<TValue>? valueComparer = null)
        : base(
            static (items, comparer) => new Dictionary<TKey, TValue>(items, comparer),
            static (items, comparer) => new Dictionary<TValue, TKey>(items, comparer),
            collection,
            keyComparer,
            valueComparer)
    {
    }

    /// <summary>
    /// Initializes a new <see cref="BidirectionalDictionary{TKey, TValue}"/> instance.
    /// </summary>
    /// <param name="dictionary">The existing dictionary.</param>
    public BidirectionalDictionary(Dictionary<TKey, TValue> dictionary)
        : base(
            dictionary,
            static (items, comparer) => new Dictionary<TValue, TKey>(items, comparer),
            (IEqualityComparer<TValue>?)null)
    {
    }

    /// <summary>
    /// Initializes a new <see cref="BidirectionalDictionary{TKey, TValue}"/> instance.
    /// </summary>
    /// <param name="dictionaryReversed">The existing reversed dictionary.</param>
    public BidirectionalDictionary(Dictionary<TValue, TKey> dictionaryReversed)
        : base(
            dictionaryReversed,
            static (items, comparer) => new Dictionary<TKey, TValue>(items, comparer),
            (IEqualityComparer<TKey>?)null)
    {
    }

    #endregion

    #region Factories

    /// <summary>
    /// The reverse dictionary is built from the given one with the default value comparer.
    /// </summary>
    public static BidirectionalDictionary<TKey, TValue> Create(Dictionary<TKey, TValue> dictionary)
    {
        return new BidirectionalDictionary<TKey, TValue>(dictionary);
    }

    /// <summary>
    /// The forward dictionary is built from the given reversed one with the default key comparer.
    /// </summary>
    public static BidirectionalDictionary<TKey, TValue> CreateReversed(Dictionary<TValue, TKey> dictionaryReversed)
    {
        return new BidirectionalDictionary<TKey, TValue>(dictionaryReversed);
    }

    #endregion
}
