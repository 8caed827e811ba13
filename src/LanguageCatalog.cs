/*
 * Maps CodeKind languages to names and aliases built once from their TitledRecord attributes, and
 * maps names back to a CodeKind with case-insensitive lookups.
 */
using System;
using System.Collections.Frozen;

public static class LanguageCatalog
{
    /// <summary>
    /// The FrozenDictionary indexer throws KeyNotFoundException for a language with no entry.
    /// </summary>
    public static string GetLanguageName(CodeKind language) => Languages[language].Name;

    /// <summary>
    /// Only the low byte is tested, so any value whose low byte is non-zero counts as a language.
    /// </summary>
    public static bool HasLanguage(CodeKind language) => (byte)language != 0;

    /// <summary>
    /// Null or empty names return fallback without a lookup, and so do unknown names.
    /// </summary>
    public static CodeKind ParseLanguage(string? name, CodeKind fallback = default)
    {
        if (!StringHelpers.IsNullOrEmptyText(name))
        {
            return CollectionExtensions.GetValueOrDefault(LanguagesByName, name, fallback);
        }
        return fallback;
    }

    /// <summary>
    /// Declared before the name and alias maps because their initializers read it, and static
    /// fields initialize in textual order.
    /// </summary>
    public static readonly FrozenDictionary<CodeKind, LanguageEntry> Languages = EnumHelpers.BuildAttributeMap<CodeKind, TitledRecord, LanguageEntry>(record => new LanguageEntry(record));

    /// <summary>
    /// DistinctBy keeps the first entry for each name, ignoring case, so duplicate names cannot
    /// make ToFrozenDictionary throw.
    /// </summary>
    public static readonly FrozenBidirectionalDictionary<string, CodeKind> LanguagesByName = FrozenBidirectionalDictionary<string, CodeKind>.CreateFrozen(Languages.DistinctBy(x => x.Value.Name, StringComparer.OrdinalIgnoreCase).ToFrozenDictionary(x => x.Value.Name, x => x.Key, StringComparer.OrdinalIgnoreCase));

    public static readonly FrozenBidirectionalDictionary<string, CodeKind> LanguagesByAlias = FrozenBidirectionalDictionary<string, CodeKind>.CreateFrozen(Languages.DistinctBy(x => x.Value.Alias, StringComparer.OrdinalIgnoreCase).ToFrozenDictionary(x => x.Value.Alias, x => x.Key, StringComparer.OrdinalIgnoreCase));
}
