/*
 * Wraps an optional CultureInfo as a value type and treats null as the invariant culture. It
 * converts between cultures and the program's CodeKind language and ZoneId region through
 * LanguageCatalog and RegionCatalog.
 */
using System;
using System.Globalization;

public readonly struct Locale : IEquatable<Locale>
{
    public static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
    public static readonly CultureInfo InstalledUi = CultureInfo.InstalledUICulture;

    private readonly CultureInfo? _culture;

    /// <summary>
    /// A null culture, like default(Locale), behaves as Invariant through the Culture property.
    /// </summary>
    public Locale(CultureInfo? culture)
    {
        _culture = culture;
    }

    public Locale(string name)
    {
        _culture = new CultureInfo(name);
    }

    public Locale(int lcid)
    {
        _culture = new CultureInfo(lcid);
    }

    /// <summary>
    /// A language whose low byte is zero yields the invariant culture. Otherwise the catalog name
    /// must be one CultureInfo accepts, or CultureNotFoundException is thrown.
    /// </summary>
    public Locale(CodeKind language)
        : this(LanguageCatalog.HasLanguage(language) ? new CultureInfo(LanguageCatalog.GetLanguageName(language)) : CultureInfo.InvariantCulture)
    {
    }

    /// <summary>
    /// Builds the culture name from the language name, a hyphen and the region code. GetRegionCode
    /// throws for a region missing from the catalog.
    /// </summary>
    public Locale(CodeKind language, ZoneId region)
        : this(LanguageCatalog.HasLanguage(language) ? new CultureInfo(string.Concat(LanguageCatalog.GetLanguageName(language), "-", RegionCatalog.GetRegionCode(region))) : CultureInfo.InvariantCulture)
    {
    }

    private CultureInfo Culture => _culture ?? Invariant;

    public DateTimeFormatInfo DateFormat => Culture.DateTimeFormat;

    /// <summary>
    /// Two-letter names that are not in the catalog map to English.
    /// </summary>
    public CodeKind Language => Culture is not null
        ? LanguageCatalog.ParseLanguage(Culture.TwoLetterISOLanguageName, CodeKind.English)
        : CodeKind.English;

    /// <summary>
    /// Neutral cultures carry no region, so they give default.
    /// </summary>
    public ZoneId Region => Culture is not null && !Culture.IsNeutralCulture
        ? RegionCatalog.GetRegionFromCulture(Culture, default)
        : default;

    public override string ToString() => Culture.Name;

    /// <summary>
    /// A non-Locale argument is compared with the culture itself, so a Locale can equal a
    /// CultureInfo.
    /// </summary>
    public override bool Equals(object? obj) => obj is Locale other ? Equals(other) : Culture.Equals(obj);

    public override int GetHashCode() => Culture.GetHashCode();

    public bool Equals(Locale other) => Culture.Equals(other.Culture);

    public static Locale FromCulture(CultureInfo? culture) => new(culture);

    public static CultureInfo ToCulture(Locale locale) => locale.Culture;

    public static Locale FromName(string name) => new(name);

    public static Locale FromLcid(int lcid) => new(lcid);

    public static Locale FromLanguage(CodeKind language) => new(language);

    public static Locale FromLanguageAndRegion((CodeKind Language, ZoneId Region) value) => new(value.Language, value.Region);

    /// <summary>
    /// Same as FromLanguageAndRegion, with the tuple order reversed.
    /// </summary>
    public static Locale FromRegionAndLanguage((ZoneId Region, CodeKind Language) value) => new(value.Language, value.Region);
}
