using System.Collections.Frozen;
using System.Linq;

public abstract partial class VersionedItem : LabeledItem
{
    private static readonly ComponentId defaultDescriptor;

    private ItemSource sourceCache;

    private ItemRule[] rulesCache;

    public int NumericCode => (ushort)Scope;

    public string CodeName => ConfigReader.GetCode(Scope);

    public virtual CommandScope Category => Scope;

    public bool IsDefaultCategory => Scope == Category;

    public virtual bool IsHidden => false;

    public override string Key => Name;

    public virtual string Slug => TextUtil.Strip(Name, [' ', '&', '-']);

    public string DisplayName => field ??= BuildName(Name);

    public string ShortDisplayName => BuildName(Name, true);

    private string BuildName(string baseName, bool withoutVersion = false, bool longVersion = false) =>
        $"{baseName}{(HasSuffix ? $" {Suffix2}" : "")}{(!withoutVersion && !HasSuffix | longVersion ? $" {(longVersion ? VersionTitle : VersionLabel)}" : "")}";

    public string VersionLabel => VersionFormatter.ToShortText(ReleaseVersion);

    public string VersionTitle => VersionFormatter.ToLongText(ReleaseVersion);

    public string VersionText
    {
        get => !HasSuffix ? ReleaseVersion.Minor != 0 ? VersionLabel : $"{ReleaseVersion.Major}" : Suffix2;
    }
    protected virtual int MajorVersion => 9;

    protected virtual int MinorVersion => 9;

    public virtual Version ReleaseVersion => field ??= VersionBuilder.Build(MajorVersion, MinorVersion);

    /// <summary>Доп. имя приложения</summary>
    public virtual string Suffix2 => "";

    public bool HasSuffix => !string.IsNullOrEmpty(Suffix2);

    public virtual string Prefix => Localizer.Get("");

    public bool IsEnabled => true;

    public virtual FrozenDictionary<StatusLevel, StatusEntry> StatusMap => field ??= new Dictionary<StatusLevel, StatusEntry>
    {
        [StatusLevel.Basic] = StatusEntry.Basic,
        [StatusLevel.Extended] = StatusEntry.Extended
    }.ToFrozenDictionary();

    public StatusEntry[] ActiveStatuses => field ??= StatusMap.Where(static pair => pair.Value.IsAvailable && pair.Value.IsVisible).Select(static pair => pair.Value).ToArray();

    public virtual StatusLevel DefaultLevel => StatusLevel.Extended;

    public bool HasExtraStatuses => StatusMap.Count > 2;

    public string PrimaryText => StatusMap[0].Text;

    public string StatusSummary => field ??= StatusJoiner.Join<StatusEntry>(ActiveStatuses, Localizer.Get(""), null);

    public string FirstStatusText => FirstStatus?.Text ?? Localizer.Get("");

    public StatusEntry? FirstStatus => ActiveStatuses.FirstOrDefault();

    public string LastStatusText => LastStatus?.Text ?? Localizer.Get("");

    public StatusEntry? LastStatus => ActiveStatuses.LastOrDefault();

    public virtual StatusLevel MaxLevel => LastStatus?.Level ?? StatusMap.Keys.Max();

    public override ComponentId Details => field ??= new(Localizer.Get(""), Bounded<int>.From(2025));

    public virtual ItemBase[] Entries => field ??= [];

    public bool HasEntries => Entries.Length != 0;

    public string HeaderLine => $"{Details.FormatName(FormatFlags.Full, null, null)} {(HasEntries ? Localizer.Get("") : Localizer.Get(""))}{Localizer.Get("")}";

    public string EntriesText => HasEntries ? CollectionExtensions.JoinToString(Entries, "\r\n", (ItemBase entry) => $"{Localizer.Get("")}{entry}", default(IntegerRange<int>), true) : "";

    public override string Label => Description;

    public virtual string[] Tags => field ??= [];

    public virtual string[] TagList => Tags;

    public string DecoratedName => $"{Localizer.Get("")}{Title}";

    public virtual string? OverrideName => null;

    public string PaddedName => $"{Localizer.Get("")}{DecoratedName}";

    public string ResolvedName => OverrideName ?? $"{Localizer.Get("")}{DecoratedName}";

    public virtual string Note => Localizer.Get("");

    public virtual string Extra => "";

    public string ExtraText
    {
        get => HasExtra ? $"{Localizer.Get("")}{Extra}" : "";
    }
    public bool HasExtra => !string.IsNullOrEmpty(Extra);

    public virtual ItemSource Metadata => sourceCache;

    public virtual ItemRule[] Rules => rulesCache;

    static VersionedItem() => defaultDescriptor = new(Localizer.Get(""), null);

    public static class Presets
    {
        public static readonly ItemBase legacyEntry;

        public static readonly ItemBase modernEntry;

        static Presets()
        {
            legacyEntry = new(Localizer.Get(""), new ComponentId(Localizer.Get(""), Bounded<int>.Range((2009, 2013)), Localizer.Get(""), ItemFlags.Parse(Localizer.Get(""))), (string?)null);

            modernEntry = new(Localizer.Get(""), new ComponentId(Localizer.Get(""), null, Localizer.Get(""), ItemFlags.Parse(Localizer.Get(""))), (string?)null);
        }
    }
}
