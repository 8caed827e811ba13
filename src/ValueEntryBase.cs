/*
 * ValueEntryBase is an abstract holder for an entry's id, key, names, description, processing
 * flags and version range. It exposes these through explicit interface members that map its
 * numbered property names onto IValueEntry and the smaller interfaces. Subclasses supply the value
 * type and all formatting. Tier3 is a ranking whose equality, ordering and hash all depend on its
 * integer Key alone.
 */
using System.Text.Json.Serialization;

public abstract class ValueEntryBase
    : IValueEntry, IColorAdjustment, ILabelled, IBaseLabel, IDescribed, IAlternated, IDescribable, IIdentified<ushort>, IIndexed<string>, IDefaultable<Tier3>
{
    public const string FieldIdPrefix = "fid";

    private string? _key;
    private readonly string? _displayName;

    protected ValueEntryBase(
        ushort key,
        string? fallback,
        string? enUS,
        string? pattern,
        ProcessingOptions flags = 0,
        MajorMinor? releaseDate = null,
        MajorMinor? removeDate = null)
    {
        Id = key;
        // A null fallback leaves _key null, so the Key getter later builds and caches
        // "Localization{Id}". For example, Id 7 gives "Localization7".
        _key = fallback?.ToLowerInvariant();
        Name = enUS;
        Description6 = pattern;
        Flags3 = flags;
        Since2 = releaseDate;
        Until2 = removeDate;
    }

    [JsonPropertyName(nameof(Id))]
    public ushort Id { get; init; }

    public string Key
    {
        get => _key ??= $"Localization{Id}";
        // Values set through init are lowercased too, and a null value makes the getter regenerate
        // the default key.
        init => _key = value?.ToLowerInvariant();
    }

    [JsonPropertyName(nameof(Name))]
    public string? Name { get; init; }

    [JsonPropertyName(nameof(DisplayName))]
    public string? DisplayName
    {
        // Returns Name until a separate display name is set.
        get => _displayName ?? Name;
        init => _displayName = value;
    }

    public string? Description6 { get; protected set; }

    [JsonPropertyName(nameof(Ranking))]
    public Tier3? Ranking { get; init; }

    [JsonPropertyName(nameof(Title))]
    public string? Title { get; init; }

    [JsonPropertyName(nameof(Flags3))]
    public ProcessingOptions Flags3 { get; init; }

    [JsonPropertyName(nameof(Since2))]
    public MajorMinor? Since2 { get; init; }

    [JsonPropertyName(nameof(Until2))]
    public MajorMinor? Until2 { get; init; }

    public virtual bool IsVisible2 => true;

    ProcessingOptions IValueEntry.Flags => Flags3;
    MajorMinor? IValueEntry.Since => Since2;
    MajorMinor? IValueEntry.Until => Until2;
    /// <summary>
    /// The null-forgiving operators do not stop DisplayName or Description6 from being null at
    /// runtime.
    /// </summary>
    string ILabelled.Label => DisplayName!;
    string IDescribed.Description => Description6!;
    string? IAlternated.Text => Title;

    public abstract Tier2 ValueType { get; }

    public abstract string FormatValue(Stage4 style, string? format = null, IFormatProvider? formatProvider = null);
    public abstract string FormatPlain(Stage4 z);
    public abstract string? UnformattedOrDefault(Stage4 p, string? fallback = null, IFormatProvider? formatProvider = null);
}

public interface IValueEntry
    : IColorAdjustment, ILabelled, IBaseLabel, IDescribed, IAlternated, IDescribable, IIdentified<ushort>, IIndexed<string>, IDefaultable<Tier3>
{
    public ProcessingOptions Flags { get; }
    public Tier2 ValueType { get; }
    public MajorMinor? Since { get; }
    public MajorMinor? Until { get; }

    public string FormatValue(Stage4 style, string? format = null, IFormatProvider? formatProvider = null);
    public string FormatPlain(Stage4 style);
    public string? UnformattedOrDefault(Stage4 style, string? fallback = null, IFormatProvider? formatProvider = null);

    /// <summary>
    /// This is a default interface member. ValueEntryBase does not implement it, and its virtual
    /// IsVisible2 is a separate property.
    /// </summary>
    public bool IsVisible => true;
}

public sealed class Tier3(string label, int key, string? subtitle = null, string? note = null)
    : IColorAdjustment, ILabelled, IBaseLabel, IDescribed, IAlternated, IDescribable, IIndexed<int>,
      IOrderable2<Tier3>, IOrderable<Tier3>, IComparable<Tier3>, IEquatable<Tier3>, IComparableBridge<Tier3>, IComparable
{
    public int Key { get; init; } = key;

    [JsonPropertyName(nameof(Label3))]
    public string Label3 { get; init; } = label;

    [JsonPropertyName(nameof(Subtitle))]
    public string? Subtitle { get; init; } = subtitle;

    [JsonPropertyName(nameof(Note))]
    public string? Note { get; init; } = note;

    /// <summary>
    /// Labels and notes are ignored. A null other gives false, because the int is compared against
    /// a null int?.
    /// </summary>
    public bool Equals(Tier3? other) => Key == other?.Key;

    /// <summary>
    /// A non-null tier compares as less than null, so nulls sort last in ascending order.
    /// </summary>
    public int CompareTo(Tier3? other)
    {
        if (other is not null)
        {
            return Key.CompareTo(other.Key);
        }

        return -1;
    }

    public override bool Equals(object? obj) => obj is Tier3 tier && Equals(tier);

    public override string ToString() => Label3;

    string ILabelled.Label => Label3;
    string IDescribed.Description => Subtitle!;
    string? IAlternated.Text => Note;

    /// <summary>
    /// Hashing by Key alone matches Equals.
    /// </summary>
    public override int GetHashCode() => Key;
}
