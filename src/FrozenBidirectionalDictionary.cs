using System.Collections.Frozen;

/// <summary>
/// Frozen forward and reverse maps are read-only once built, so lookups in both directions stay
/// consistent; values must be unique as well as keys.
/// </summary>
public class FrozenBidirectionalDictionary<TKey, TValue>
    : BiDictionary<TKey, TValue, FrozenDictionary<TKey, TValue>, FrozenDictionary<TValue, TKey>>
{
    #region Constructors

    /// <summary>
    /// Initializes a new <see cref="FrozenBidirectionalDictionary{TKey, TValue}"/> instance.
    /// </summary>
    /// <param name="dictionary">The dictionary to freeze.</param>
    public FrozenBidirectionalDictionary(Dictionary<TKey, TValue> dictionary)
        : base(
            dictionary.ToFrozenDictionary((IEqualityComparer<TKey>?)null),
            static (items, comparer) => items.ToFrozenDictionary(comparer),
            (IEqualityComparer<TValue>?)null)
    {
    }

    /// <summary>
    /// Initializes a new <see cref="FrozenBidirectionalDictionary{TKey, TValue}"/> instance.
    /// </summary>
    /// <param name="dictionary">The existing frozen dictionary.</param>
    public FrozenBidirectionalDictionary(FrozenDictionary<TKey, TValue> dictionary)
        : base(
            dictionary,
            static (items, comparer) => items.ToFrozenDictionary(comparer),
            (IEqualityComparer<TValue>?)null)
    {
    }

    /// <summary>
    /// Initializes a new <see cref="FrozenBidirectionalDictionary{TKey, TValue}"/> instance.
    /// </summary>
    /// <param name="dictionaryReversed">The existing reversed frozen dictionary.</param>
    public FrozenBidirectionalDictionary(FrozenDictionary<TValue, TKey> dictionaryReversed)
        : base(
            dictionaryReversed,
            static (items, comparer) => items.ToFrozenDictionary(comparer),
            (IEqualityComparer<TKey>?)null)
    {
    }

    #endregion

    #region Lookup

    /// <summary>
    /// Gets an alternate lookup on the forward dictionary.
    /// </summary>
    /// <typeparam name="TAlternate">The alternate key type.</typeparam>
    /// <returns>The alternate lookup.</returns>
    public FrozenDictionary<TKey, TValue>.AlternateLookup<TAlternate> CreateAlternateLookup<TAlternate>()
        where TAlternate : notnull, allows ref struct
    {
        // Alternate lookups only work when the forward comparer supports the alternate key type,
        // for example a string comparer with ReadOnlySpan<char> keys.
        return Forward.GetAlternateLookup<TAlternate>();
    }

    #endregion

    #region Factories

    /// <summary>
    /// Copies the mutable dictionary into a frozen one, so later changes to the source do not show
    /// up here.
    /// </summary>
    public static FrozenBidirectionalDictionary<TKey, TValue> Create(Dictionary<TKey, TValue> dictionary)
    {
        return new FrozenBidirectionalDictionary<TKey, TValue>(dictionary);
    }

    /// <summary>
    /// Uses the given frozen dictionary as the forward side and freezes a reverse copy with the
    /// default comparer.
    /// </summary>
    public static FrozenBidirectionalDictionary<TKey, TValue> CreateFrozen(FrozenDictionary<TKey, TValue> dictionary)
    {
        return new FrozenBidirectionalDictionary<TKey, TValue>(dictionary);
    }

    /// <summary>
    /// Uses the given frozen dictionary as the reverse side and freezes a forward copy with the
    /// default comparer.
    /// </summary>
    public static FrozenBidirectionalDictionary<TKey, TValue> CreateFrozenReversed(FrozenDictionary<TValue, TKey> dictionaryReversed)
    {
        return new FrozenBidirectionalDictionary<TKey, TValue>(dictionaryReversed);
    }

    #endregion
}
