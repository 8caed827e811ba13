/// <summary>
/// Builds and caches two lookups over StatusCode2. OrderedFilters holds the members that have info,
/// are not None, have GetHighByte above 0 and are absent from HashFunctions.UnsupportedAlgorithms,
/// sorted by GetMiddleByte. VisiblePages holds the member-group values that match none of those
/// filters. Reading VisiblePages therefore builds OrderedFilters first if it is not cached yet.
/// Both arrays are computed on first read and kept afterwards.
/// </summary>
public static class SearchHelpers
{
    public record struct FilterKey
    {
        /// <summary>
        /// Null until first read, after which the computed arrays are reused for the life of the
        /// process.
        /// </summary>
        static EnumEntry<StatusCode2>[]? orderedFilters;
        static StatusCode2[]? visiblePages;

        public static EnumEntry<StatusCode2>[] OrderedFilters
        {
            get
            {
                EnumEntry<StatusCode2>[]? filters = orderedFilters;
                if (filters == null)
                {
                    // The second delegate supplies each entry's label: the StringValueAttribute
                    // text, or null when the attribute is missing. OrderBy is stable, so entries
                    // with equal middle bytes keep their enumeration order; for example, middle
                    // bytes 2, 1, 2 sort as 1, 2, 2.
                    filters = System.Linq.Enumerable.ToArray<EnumEntry<StatusCode2>>(System.Linq.Enumerable.OrderBy<EnumEntry<StatusCode2>, int>(EnumEntry<StatusCode2>.Enumerate(delegate (EnumField<StatusCode2> @field) {
                        return @field.HasInfo && !@field.IsNone && CoreHelpers.GetHighByte(@field.Value) > 0 && !System.MemoryExtensions.Contains<StatusCode2>((System.ReadOnlySpan<StatusCode2>)HashFunctions.UnsupportedAlgorithms, @field.Value, default(System.Collections.Generic.IEqualityComparer<StatusCode2>));
                    }, delegate (EnumField<StatusCode2> @field) {
                        if (!@field.TryGetAttribute<StringValueAttribute>(out StringValueAttribute attribute, null))
                        {
                            return null;
                        }

                        return attribute.Value;
                    }, null), (EnumEntry<StatusCode2> entry) => CoreHelpers.GetMiddleByte(entry.Value)));
                    orderedFilters = filters;
                }

                return filters;
            }
        }
        public static StatusCode2[] VisiblePages
        {
            get
            {
                StatusCode2[]? pages = visiblePages;
                if (pages == null)
                {
                    pages = System.Linq.Enumerable.ToArray<StatusCode2>(System.Linq.Enumerable.Where<StatusCode2>(EnumHelpers.EnumInfo<StatusCode2>.MemberGroups.Values, delegate (StatusCode2 code) {
                        // Scans OrderedFilters once per member group, so the cost grows with both
                        // lists, but it runs only once because of the cache.
                        return !ArrayHelpers.AnyMatch<EnumEntry<StatusCode2>>(OrderedFilters, entry => entry.Value == code, default(IntegerRange<int>));
                    }));
                    visiblePages = pages;
                }

                return pages;
            }
        }
    }
}
