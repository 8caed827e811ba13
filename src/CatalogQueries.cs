/*
 * Lazily builds and caches two arrays over CatalogValue. MatchingEntries holds the enum fields
 * that pass its filters, ordered by their collection index. FilteredValues holds every enum value
 * not found among those entries, so reading it builds MatchingEntries first if needed.
 */
using System.Linq;

public static class CatalogQueries
{
    public record struct CatalogQuery
    {
        private static EnumEntry<CatalogValue>[] matchingEntriesCache;
        private static CatalogValue[] filteredValuesCache;

        public static EnumEntry<CatalogValue>[] MatchingEntries
        {
            get
            {
                EnumEntry<CatalogValue>[] entries = matchingEntriesCache;
                // Keeps fields that are enabled, not hidden, have a positive count and are not
                // excluded, and labels each with its CatalogAttribute name or null.
                if (entries == null)
                    entries = matchingEntriesCache = EnumEntry<CatalogValue>.Build(
                            field => field.IsEnabled
                                     && !field.IsHidden
                                     && CollectionHelpers.Count(field.Value) > 0
                                     && !CatalogDefaults.Excluded.Contains(field.Value),
                            field => field.TryGetAttribute<CatalogAttribute>(out var attribute, null) ? attribute.Name : null,
                            null)
                        .OrderBy(entry => CollectionHelpers.IndexOf(entry.Value))
                        .ToArray();
                return entries;
            }
        }

        public static CatalogValue[] FilteredValues
        {
            get
            {
                CatalogValue[] values = filteredValuesCache;
                if (values == null)
                    values = filteredValuesCache = EnumUtil.Of<CatalogValue>.Info.Values
                        .Where(value => !SequenceHelpers.Exists(MatchingEntries, entry => entry.Value == value, default(JoinOptions<int>)))
                        .ToArray();
                return values;
            }
        }
    }
}
