public static class RepeatFactory
    {
        #region GetRepeated

        /// <summary>
        /// Yields a repeated value many times.
        /// </summary>
        /// <typeparam name="T">The item type.</typeparam>
        /// <param name="value">The object to repeat.</param>
        /// <param name="count">The number of times to repeat the the value.</param>
        /// <returns>An enumerator.</returns>
        public static IEnumerable<T> Repeat<T>(T value, int count)
        {
            // Zero or a negative count yields nothing; the value is produced lazily on each
            // enumeration.
            for (int i = 0; i < count; i++)
            {
                yield return value;
            }
        }

        #endregion
    }
