public static class ListExtensions
    {
        #region Shuffle

        /// <summary>
        /// Shuffles a list of items.
        /// </summary>
        /// <param name="collection">The list to shuffle.</param>
        /// <param name="validateRange">An optional range. Only this range of items will be swapped.</param>
        /// <param name="random">An optional random instance.</param>
        /// <returns>The shuffled list.</returns>
        public static IList<T> Shuffle<T>(
            this IList<T> collection,
            IntegerRange<int> validateRange = default,
            System.Random? random = null)
        {
            // Initialize variables
            int startIndex,
                endIndex,
                count;

            // Only a range that passes validation is shuffled; otherwise the list comes back
            // untouched, and an empty list or an out-of-bounds range is a no-op.
            if (CoreHelpers.TryGetValidRange<int, T>(
                    ref validateRange,
                    collection,
                    out startIndex,
                    out endIndex,
                    out count
                ))
            {
                // Falls back to the per-thread shared source, so callers on different threads
                // never share one generator.
                random ??= Randoms.SharedRandom;

                // Each position swaps with any index in the whole range, not just the remaining
                // part, so the result is a random permutation of the range only.
                for (int i = startIndex; i <= endIndex; i++)
                {
                    // The upper bound is exclusive in Next, so endIndex + 1 lets the last index in
                    // the range be picked too.
                    int rand = random.Next(startIndex, endIndex + 1);
                    (collection[rand], collection[i]) = (collection[i], collection[rand]);
                }
            }

            // The list is shuffled in place and the same instance is returned for chaining.
            return collection;
        }

        #endregion
    }
