/*
 * Maps ZoneId regions to codes and alias codes built from LabelledItem attributes, finds the
 * ZoneId for a CultureInfo, and keeps fixed lists of ZoneId values. GetRegionFromCulture first
 * looks up the region part of the culture name in CodesByName and then falls back to RegionInfo
 * through TryGetRegionInfo. The static maps are initialized in declaration order, each after the
 * one it reads.
 */
using System;
using System.Collections.Frozen;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

public static class RegionCatalog
{
    /// <summary>
    /// The FrozenDictionary indexer throws KeyNotFoundException for a region with no entry.
    /// </summary>
    public static string GetRegionCode(ZoneId region) => RegionsByCode[region].Code;

    public static ZoneId GetRegionFromCulture(CultureInfo? culture, ZoneId fallback = default)
    {
        // Neutral cultures have no region part, so they return fallback before any parsing.
        if (culture is null || culture.IsNeutralCulture)
        {
            return fallback;
        }

        // Takes Item2 of splitting the culture name at "-"; if that part is empty, fallback is
        // returned.
        StringSegment regionPart = StringSplitHelpers.SplitFirstString(CharUtil.WrapString(culture.Name), "-", StringComparison.Ordinal, true).Item2;
        if (regionPart.IsEmpty)
        {
            return fallback;
        }

        // The lookup is keyed by ReadOnlySpan<char>, so the region part is searched without making
        // a new string, and like CodesByName it ignores case.
        var lookup = CodesByName.CreateAlternateLookup<ReadOnlySpan<char>>();
        if (lookup.TryGetValue(regionPart.AsSpan(), out ZoneId zone))
        {
            return zone;
        }

        // When the name part is no known code, the two-letter name of the culture's RegionInfo is
        // tried next.
        if (TryGetRegionInfo(culture, out RegionInfo? info) && CodesByName.TryGetValue(info.TwoLetterISORegionName, out ZoneId byInfo))
        {
            return byInfo;
        }

        return fallback;
    }

    /// <summary>
    /// RegionInfo throws for names it cannot map. The catch turns that into false, so callers never
    /// see the exception.
    /// </summary>
    public static bool TryGetRegionInfo(CultureInfo? culture, [NotNullWhen(true)] out RegionInfo? region)
    {
        region = null;
        if (culture is null || culture.IsNeutralCulture)
        {
            return false;
        }

        try
        {
            region = new RegionInfo(culture.Name);
        }
        catch
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Declared first because the code and alias maps below read it in their initializers.
    /// </summary>
    public static readonly FrozenDictionary<ZoneId, RegionEntry> RegionsByCode = EnumHelpers.BuildAttributeMap<ZoneId, LabelledItem, RegionEntry>(item => new RegionEntry(item));

    /// <summary>
    /// DistinctBy keeps the first region for each code, ignoring case, so duplicate codes cannot
    /// make ToFrozenDictionary throw. Lookups also ignore case.
    /// </summary>
    public static readonly FrozenBidirectionalDictionary<string, ZoneId> CodesByName = FrozenBidirectionalDictionary<string, ZoneId>.CreateFrozen(RegionsByCode.DistinctBy(x => x.Value.Code, StringComparer.OrdinalIgnoreCase).ToFrozenDictionary(x => x.Value.Code, x => x.Key, StringComparer.OrdinalIgnoreCase));

    /// <summary>
    /// Same as CodesByName, but keyed by AliasCode.
    /// </summary>
    public static readonly FrozenBidirectionalDictionary<string, ZoneId> CodesByAlias = FrozenBidirectionalDictionary<string, ZoneId>.CreateFrozen(RegionsByCode.DistinctBy(x => x.Value.AliasCode, StringComparer.OrdinalIgnoreCase).ToFrozenDictionary(x => x.Value.AliasCode, x => x.Key, StringComparer.OrdinalIgnoreCase));

    /// <summary>
    /// 52 regions. Cyprus, Malta and UnitedKingdom are also in RegionsWithAlias, Canada is also in
    /// RegionsDual, and Australia and NewZealand are also in RegionsPaired.
    /// </summary>
    public static readonly ZoneId[] RegionsWithCode = [
        ZoneId.AntiguaAndBarbuda,
        ZoneId.Australia,
        ZoneId.Bahamas,
        ZoneId.Bangladesh,
        ZoneId.Barbados,
        ZoneId.Belize,
        ZoneId.Botswana,
        ZoneId.Brunei,
        ZoneId.Cameroon,
        ZoneId.Canada,
        ZoneId.Cyprus,
        ZoneId.Dominica,
        ZoneId.Fiji,
        ZoneId.Ghana,
        ZoneId.Grenada,
        ZoneId.Guyana,
        ZoneId.India,
        ZoneId.Jamaica,
        ZoneId.Kenya,
        ZoneId.Kiribati,
        ZoneId.Lesotho,
        ZoneId.Malawi,
        ZoneId.Malaysia,
        ZoneId.Malta,
        ZoneId.Mauritius,
        ZoneId.Mozambique,
        ZoneId.Namibia,
        ZoneId.Nauru,
        ZoneId.NewZealand,
        ZoneId.Nigeria,
        ZoneId.Pakistan,
        ZoneId.PapuaNewGuinea,
        ZoneId.Rwanda,
        ZoneId.SaintKittsAndNevis,
        ZoneId.SaintLucia,
        ZoneId.SaintVincentAndTheGrenadines,
        ZoneId.Samoa,
        ZoneId.Seychelles,
        ZoneId.SierraLeone,
        ZoneId.Singapore,
        ZoneId.SolomonIslands,
        ZoneId.SouthAfrica,
        ZoneId.SriLanka,
        ZoneId.Eswatini,
        ZoneId.Tanzania,
        ZoneId.Tonga,
        ZoneId.TrinidadAndTobago,
        ZoneId.Tuvalu,
        ZoneId.Uganda,
        ZoneId.UnitedKingdom,
        ZoneId.Vanuatu,
        ZoneId.Zambia,
    ];

    /// <summary>
    /// 28 regions, the same as the first 28 entries of RegionsWithSubtags and in the same order.
    /// </summary>
    public static readonly ZoneId[] RegionsWithAlias = [
        ZoneId.Austria,
        ZoneId.Belgium,
        ZoneId.Bulgaria,
        ZoneId.Croatia,
        ZoneId.Cyprus,
        ZoneId.Czechia,
        ZoneId.Denmark,
        ZoneId.Estonia,
        ZoneId.Finland,
        ZoneId.France,
        ZoneId.Germany,
        ZoneId.Greece,
        ZoneId.Hungary,
        ZoneId.Ireland,
        ZoneId.Italy,
        ZoneId.Latvia,
        ZoneId.Lithuania,
        ZoneId.Luxembourg,
        ZoneId.Malta,
        ZoneId.Netherlands,
        ZoneId.Poland,
        ZoneId.Portugal,
        ZoneId.Romania,
        ZoneId.Slovakia,
        ZoneId.Slovenia,
        ZoneId.Spain,
        ZoneId.Sweden,
        ZoneId.UnitedKingdom,
    ];

    /// <summary>
    /// 36 regions: all of RegionsWithAlias, then eight more from Iceland through Montenegro.
    /// </summary>
    public static readonly ZoneId[] RegionsWithSubtags = [
        ZoneId.Austria,
        ZoneId.Belgium,
        ZoneId.Bulgaria,
        ZoneId.Croatia,
        ZoneId.Cyprus,
        ZoneId.Czechia,
        ZoneId.Denmark,
        ZoneId.Estonia,
        ZoneId.Finland,
        ZoneId.France,
        ZoneId.Germany,
        ZoneId.Greece,
        ZoneId.Hungary,
        ZoneId.Ireland,
        ZoneId.Italy,
        ZoneId.Latvia,
        ZoneId.Lithuania,
        ZoneId.Luxembourg,
        ZoneId.Malta,
        ZoneId.Netherlands,
        ZoneId.Poland,
        ZoneId.Portugal,
        ZoneId.Romania,
        ZoneId.Slovakia,
        ZoneId.Slovenia,
        ZoneId.Spain,
        ZoneId.Sweden,
        ZoneId.UnitedKingdom,
        ZoneId.Iceland,
        ZoneId.Norway,
        ZoneId.Switzerland,
        ZoneId.Serbia,
        ZoneId.Albania,
        ZoneId.NorthMacedonia,
        ZoneId.BosniaAndHerzegovina,
        ZoneId.Montenegro,
    ];

    /// <summary>
    /// 39 regions: all of RegionsWithSubtags in order, then Belarus, Ukraine and Russia.
    /// </summary>
    public static readonly ZoneId[] RegionsWithScripts = [
        ZoneId.Austria,
        ZoneId.Belgium,
        ZoneId.Bulgaria,
        ZoneId.Croatia,
        ZoneId.Cyprus,
        ZoneId.Czechia,
        ZoneId.Denmark,
        ZoneId.Estonia,
        ZoneId.Finland,
        ZoneId.France,
        ZoneId.Germany,
        ZoneId.Greece,
        ZoneId.Hungary,
        ZoneId.Ireland,
        ZoneId.Italy,
        ZoneId.Latvia,
        ZoneId.Lithuania,
        ZoneId.Luxembourg,
        ZoneId.Malta,
        ZoneId.Netherlands,
        ZoneId.Poland,
        ZoneId.Portugal,
        ZoneId.Romania,
        ZoneId.Slovakia,
        ZoneId.Slovenia,
        ZoneId.Spain,
        ZoneId.Sweden,
        ZoneId.UnitedKingdom,
        ZoneId.Iceland,
        ZoneId.Norway,
        ZoneId.Switzerland,
        ZoneId.Serbia,
        ZoneId.Albania,
        ZoneId.NorthMacedonia,
        ZoneId.BosniaAndHerzegovina,
        ZoneId.Montenegro,
        ZoneId.Belarus,
        ZoneId.Ukraine,
        ZoneId.Russia,
    ];

    /// <summary>
    /// Two regions; Canada also appears in RegionsWithCode.
    /// </summary>
    public static readonly ZoneId[] RegionsDual = [
        ZoneId.UnitedStates,
        ZoneId.Canada,
    ];

    /// <summary>
    /// Two regions, both of which also appear in RegionsWithCode.
    /// </summary>
    public static readonly ZoneId[] RegionsPaired = [
        ZoneId.Australia,
        ZoneId.NewZealand,
    ];
}
