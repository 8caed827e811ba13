public static partial class CollectionExtensions
    {
        #region AddRange

        /// <summary>
        /// Adds a range of items to the collection.
        /// </summary>
        /// <typeparam name="TElement">The item type.</typeparam>
        /// <param name="collection">The collection to add items to.</param>
        /// <param name="items">The items to add.</param>
        /// <returns>The number of affected items (0 on fail, <see cref="ReadOnlySpan{T}.Length"/> on success).</returns>
        public static int AddRange<TElement>(this ICollection<TElement> collection, ReadOnlySpan<TElement> items)
        {
            // An empty span returns 0 and adds nothing.
            if (collection.BeginAddMany(items) is false)
            {
                return 0;
            }

            foreach (TElement item in items)
            {
                collection.Add(item);
            }

            return items.Length;
        }

        /// <summary>
        /// Reserves room once for List targets so adding many items does not regrow the buffer
        /// several times.
        /// </summary>
        private static bool BeginAddMany<TElement, TSpanElement>(this ICollection<TElement> collection, ReadOnlySpan<TSpanElement> items)
        {
            // Reporting false for no items lets callers skip the add loop and return 0.
            if (items.IsEmpty)
            {
                return false;
            }

            int count = collection.Count;

            if (collection is List<TElement> list)
            {
                // For 10 items already present and 5 to add, capacity becomes at least 15.
                list.EnsureCapacity(count + items.Length);
            }

            return true;
        }

        #endregion

        #region GetValueOrDefault

        public static TValue? GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue>? dictionary, TKey key, TValue? defaultValue)
        {
            // A null dictionary or a missing key both give defaultValue, so a stored default is
            // returned as is.
            return dictionary is null || dictionary.TryGetValue(key, out TValue? value) is false
                ? defaultValue
                : value;
        }

        #endregion

        #region SetWithMode

        public static bool SetWithMode<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, Grade addFlags, TKey key, TValue value)
        {
            // Overwrite wins when both flags are set.
            if ((addFlags & Grade.Overwrite) != 0)
            {
                dictionary[key] = value;
                return true;
            }

            if ((addFlags & Grade.PreventOverwrite) != 0)
            {
                // Add throws when the key already exists, so a duplicate key surfaces as an
                // exception, not a false return.
                dictionary.Add(key, value);
                return true;
            }

            // With neither flag set the dictionary is left unchanged.
            return false;
        }

        #endregion

        #region GetOrAdd

        public static TValue GetOrAdd<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, Func<TKey, TValue> valueFactory)
        {
            // The factory runs only on a miss, and its result is stored before being returned.
            if (dictionary.TryGetValue(key, out TValue? value) is false)
            {
                value = valueFactory(key);
                dictionary.Add(key, value);
            }

            return value;
        }

        #endregion

        #region IndexOf

        /// <summary>
        /// Gets the first element index that matches the validation.
        /// </summary>
        /// <param name="list">The collection of which to validate items.</param>
        /// <param name="item">The item to compare.</param>
        /// <param name="equalityComparer">The validation to check for match.</param>
        /// <param name="validateRange">An optional range of which items to check.</param>
        /// <returns>The index found or -1 otherwise.</returns>
        public static int IndexOf<TItem, TList>(this TList list, TItem item, IEqualityComparer<TItem>? equalityComparer, IntegerRange<int> validateRange = default)
            where TList : IReadOnlyList<TItem>
        {
            int startIndex,
                endIndex;

            // An invalid or empty range gives -1 without calling the comparer.
            if (CoreHelpers.TryGetValidRange<int, TItem, TList>(ref validateRange, list, out startIndex, out endIndex, out _) is false)
            {
                return -1;
            }

            equalityComparer ??= EqualityComparer<TItem>.Default;

            // Both ends of the range are inclusive.
            for (; startIndex <= endIndex; startIndex++)
            {
                if (equalityComparer.Equals(item, list[startIndex]))
                {
                    return startIndex;
                }
            }

            return -1;
        }

        #endregion

        #region AddRange

        /// <summary>
        /// Adds a range of items to a collection.
        /// </summary>
        /// <typeparam name="TElement">The item type.</typeparam>
        /// <param name="list">The collection to upgrade.</param>
        /// <param name="items">The items to add.</param>
        /// <returns>The collection.</returns>
        public static IList<TElement> AppendRange<TElement>(this IList<TElement> list, ReadOnlySpan<TElement> items)
        {
            // A null list comes back as null rather than throwing.
            if (list is null)
            {
                return list!;
            }

            // List<T> takes its own span overload, which copies the items in bulk.
            if (list is List<TElement> temp)
            {
                temp.AddRange(items);
                return list;
            }

            // Other lists go through the ICollection overload, which adds one by one after
            // reserving capacity.
            list.AddRange(items);
            return list;
        }

        #endregion

        #region Clear

        /// <summary>
        /// Removes all items from a list.
        /// </summary>
        /// <typeparam name="TElement">The item type.</typeparam>
        /// <param name="list">The list to clear items from.</param>
        /// <param name="index">The starting index on which to clear items.</param>
        /// <returns>The number of affected items (0 on fail).</returns>
        public static int TruncateFrom<TElement>(this List<TElement>? list, int index)
        {
            // An index at or past the end removes nothing and returns 0.
            if (list is null || index >= list.Count)
            {
                return 0;
            }

            // For Count 8 and index 3, items 3 to 7 are removed and 5 is returned.
            int count = list.Count - index;
            list.RemoveRange(index, count);

            return count;
        }

        #endregion

        #region GetValue

        /// <summary>
        /// Gets an item based on its index in a list.
        /// </summary>
        /// <typeparam name="TItem">The item type.</typeparam>
        /// <param name="list">The list from which to get an item from.</param>
        /// <param name="index">The index of the item.</param>
        /// <returns>The selected result, or the default result on fail.</returns>
        public static TResult? ElementAtOrDefaultSelect<TItem, TResult>(this IList<TItem>? list, int index, Func<TItem, TResult>? resultGetter, TResult? defaultResult = default)
        {
            // A null list, null selector or out-of-range index all give defaultResult, so the
            // selector only ever sees a valid element.
            return list is null || list.Count <= index || index < 0 || resultGetter is null
                ? defaultResult
                : resultGetter(list[index]);
        }

        #endregion

        #region CreateDictionary

        /// <summary>
        /// Creates a dictionary.
        /// </summary>
        /// <typeparam name="TElement">The element type.</typeparam>
        /// <typeparam name="TKey">The key type.</typeparam>
        /// <typeparam name="TValue">The value type.</typeparam>
        /// <param name="keyGetter">The function to get the key from the value.</param>
        /// <param name="getValue">The value getter.</param>
        /// <param name="source">The collection from which to create the dictionary.</param>
        /// <returns>The dictionary.</returns>
        public static Dictionary<TKey, TValue> ToDictionary<TElement, TKey, TValue>(this IEnumerable<TElement> source, Func<TElement, TKey> keyGetter, Func<TElement, TValue> getValue) where TKey : notnull
        {
            // With no flags set, how duplicate keys are handled depends on FillDictionary.
            return (Dictionary<TKey, TValue>)CreateMap(source, keyGetter, getValue, default, null, null, null);
        }

        public static Dictionary<TKey, TValue> ToDictionaryWithOptions<TElement, TKey, TValue>(this IEnumerable<TElement> source, Func<TElement, TKey> keyGetter, Func<TElement, TValue> getValue, Stage flags) where TKey : notnull
        {
            return (Dictionary<TKey, TValue>)CreateMap(source, keyGetter, getValue, flags, null, null, null);
        }

        private static IDictionary<TKey, TValue> CreateMap<TElement, TKey, TValue>(
            this IEnumerable<TElement> source,
            Func<TElement, TKey> keyGetter,
            Func<TElement, TValue> valueGetter,
            Stage mapFlags = default,
            IEqualityComparer<TKey>? equalityComparer = null,
            Func<IDictionary<TKey, TValue>>? createDictionary = null,
            IDictionary<TKey, TValue>? dictionary = null
        )
            where TKey : notnull
        {
            // An existing dictionary comes first, then the factory, then a new one with the
            // comparer or the default comparer.
            dictionary ??= createDictionary?.Invoke() ??
                           (
                               equalityComparer is not null
                                   ? new Dictionary<TKey, TValue>(equalityComparer)
                                   : new Dictionary<TKey, TValue>()
                           );

            IDictionary<TKey, TValue> temp = dictionary;

            // A null source returns the empty or given dictionary rather than throwing.
            if (source is not null)
            {
                return CoreHelpers.FillDictionary<TElement, TKey, TValue, IDictionary<TKey, TValue>>(temp, source, keyGetter, valueGetter, mapFlags);
            }

            return temp;
        }

        #endregion

        #region Join

        /// <summary>
        /// Joins collection item.
        /// </summary>
        /// <typeparam name="TElement">The item type.</typeparam>
        /// <param name="source">The collection of items to join.</param>
        /// <param name="separator">The separator used when joining items.</param>
        /// <param name="itemTransformer">The transformer from item to join.</param>
        /// <param name="validateRange">An optional validation range to join a limited range of items.</param>
        /// <param name="enableNull">An optional flag to enable or disable null item.</param>
        /// <param name="defaultResult">The default result when the result is an empty string.</param>
        /// <returns>The joined string.</returns>
        public static string JoinToString<TElement>(
            this IEnumerable<TElement>? source,
            string separator = ", ",
            Func<TElement, string>? itemTransformer = null,
            IntegerRange<int> validateRange = default,
            bool enableNull = false,
            string? defaultResult = null)
        {
            // Copied into a local so the lambda captures this local rather than the parameter.
            Func<TElement, string>? itemTransformerLocal = itemTransformer;

            // Adapts the per-item transformer to the indexed selector and ignores the index.
            return JoinIndexed(
                source,
                separator,
                itemTransformerLocal is null
                    ? null
                    : new ValueSelector<TElement, string>((_, element) => itemTransformerLocal(element)),
                validateRange,
                enableNull,
                defaultResult
            );
        }

        private static string JoinIndexed<TElement>(
            IEnumerable<TElement>? source,
            string? separator = null,
            ValueSelector<TElement, string>? itemSelector = null,
            IntegerRange<int> validateRange = default,
            bool enableNull = false,
            string? defaultResult = null)
        {
            // A null result from the core becomes an empty string, so callers never get null.
            return JoinCore<TElement>(source, null, separator, itemSelector, validateRange, enableNull, defaultResult)?.ToString()
                   ?? "";
        }

        /// <summary>
        /// Appends the items within <paramref name="validateRange"/> to <paramref name="builder"/> (a new one when null),
        /// separated by <paramref name="separator"/>; null items are skipped unless <paramref name="enableNull"/>, and
        /// <paramref name="defaultResult"/> is appended when nothing else was.
        /// </summary>
        private static System.Text.StringBuilder? JoinCore<TElement>(
            IEnumerable<TElement>? source,
            System.Text.StringBuilder? builder,
            string? separator,
            ValueSelector<TElement, string>? itemSelector,
            IntegerRange<int> validateRange,
            bool enableNull,
            string? defaultResult)
        {
            builder ??= new System.Text.StringBuilder();
            var initialLength = builder.Length;
            IReadOnlyList<TElement>? items = source as IReadOnlyList<TElement> ?? source?.ToList();

            if (items is not null
                && CoreHelpers.TryGetValidRange<int, TElement, IReadOnlyList<TElement>>(ref validateRange, items, out var start, out var end, out _))
            {
                var first = true;
                for (var index = start; index <= end; index++)
                {
                    var item = items[index];
                    if (item is null && !enableNull) continue;

                    if (!first) builder.Append(separator);
                    builder.Append(itemSelector is null ? item?.ToString() : itemSelector(index, item));
                    first = false;
                }
            }

            if (builder.Length == initialLength && defaultResult is not null) builder.Append(defaultResult);
            return builder;
        }

        /// <summary>
        /// Formats the first <paramref name="rows"/> × <paramref name="columns"/> items, row by row, as a table whose
        /// columns line up on <paramref name="decimalSeparator"/>: the parts before it are padded on the left and the
        /// parts from it on the right with <paramref name="padding"/>.
        /// </summary>
        public static string FormatAsTable<TMatrix, TElement>(TMatrix matrix, int rows, int columns, string? format, IFormatProvider? provider,
            char decimalSeparator, string columnSeparator, string rowSeparator, char padding)
            where TMatrix : IEnumerable<TElement>
            where TElement : IFormattable
        {
            var cells = matrix.Take(rows * columns).Select(item => item.ToString(format, provider)).ToArray();
            var heads = new int[columns];
            var tails = new int[columns];
            for (var index = 0; index < cells.Length; index++)
            {
                var split = cells[index].IndexOf(decimalSeparator);
                var head = split < 0 ? cells[index].Length : split;
                heads[index % columns] = Math.Max(heads[index % columns], head);
                tails[index % columns] = Math.Max(tails[index % columns], cells[index].Length - head);
            }

            var builder = new System.Text.StringBuilder();
            for (var index = 0; index < cells.Length; index++)
            {
                var column = index % columns;
                if (column == 0 && index > 0) builder.Append(rowSeparator);
                else if (column > 0) builder.Append(columnSeparator);

                var split = cells[index].IndexOf(decimalSeparator);
                var head = split < 0 ? cells[index].Length : split;
                builder.Append(padding, heads[column] - head).Append(cells[index]).Append(padding, tails[column] - (cells[index].Length - head));
            }
            return builder.ToString();
        }

        #endregion
    }
