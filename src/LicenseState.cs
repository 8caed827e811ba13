/*
 * Holds one product edition: a kind, a display label, a note, a level and an enabled flag, all
 * fixed once initialization ends. Timeout is also set only then, while Tag stays settable. Name,
 * Label, EditionName, ILabelled.Label and ToString all return Label5, and the JSON attributes
 * serialize several properties under names that differ from their C# names.
 */
using System.Text.Json.Serialization;

#pragma warning disable CS1591

public sealed class LicenseState : IColorAdjustment, ILabelled, IBaseLabel, IDescribed, IAlternated, IDescribable, ICommandLifecycle, IBaseToggle
{
    public const string PlanFree = "Free";
    public const string PlanFull = "Full";
    public const string PlanTrial = "Trial";
    /// <summary>
    /// Blank goes through Create, so it gets DefaultKind and Enabled false. Alternate uses only an
    /// object initializer, so it keeps the field default of Enabled true.
    /// </summary>
    public static readonly LicenseState Blank = Create(Decoder2.Decode(""));
    public static readonly LicenseState Alternate = new LicenseState { Kind = Stage4.Alternate, Label5 = Decoder2.Decode("") };

    private readonly Stage4 _kind;
    private readonly string _label;
    private readonly string _note;
    private readonly Channel4 _level;
    private string _tag;

    public const Stage4 DefaultKind = Stage4.Default;

    /// <summary>
    /// Create replaces a null label with a decoded fallback and turns Enabled off. The
    /// five-argument constructor stores a null label as given, and ToString then returns null.
    /// </summary>
    public static LicenseState Create(string label) => new LicenseState { Kind = DefaultKind, Label5 = label ?? Decoder2.Decode(""), Enabled = false };

    private readonly bool _enabled = true;

    public LicenseState()
    {
    }

    public LicenseState(Stage4 kind, string label, string note = null, Channel4 level = Channel4.Base, bool enabled = true)
    {
        Kind = kind;
        Label5 = label;
        Note = note;
        Level = level;
        Enabled = enabled;
    }

    [JsonPropertyName(nameof(Kind))] public Stage4 Kind { get => _kind; init => _kind = value; }
    [JsonPropertyName("Name")] public string Label5 { get => _label; init => _label = value; }
    [JsonPropertyName("Copyright")] public string Note { get => _note; init => _note = value; }
    [JsonPropertyName("State")] public Channel4 Level { get => _level; init => _level = value; }
    [JsonPropertyName("Loaded")] public bool Enabled { get => _enabled; init => _enabled = value; }
    public bool IsBaseLevel => Level == Channel4.Base;
    public bool IsNotRestricted => Level != Channel4.Restricted;
    public override string ToString() => Label5;
    [JsonIgnore] public Stage4 Key => Kind;
    [JsonIgnore] public string Name => Label5;
    [JsonIgnore] public string Label => Label5;
    [JsonIgnore] public string EditionName => Label5;
    string ILabelled.Label => Label5;
    string IDescribed.Description => Note;
    string? IAlternated.Text => Note;
    /// <summary>The length of a session in this edition, in seconds (0: no countdown).</summary>
    [JsonPropertyName("")] public int Timeout { get; init; }
    /// <summary>
    /// Tag has a set accessor, so unlike the other stored values it can still change after the
    /// object is built.
    /// </summary>
    [JsonPropertyName("")] public string Tag { get => _tag; set => _tag = value; }
}
