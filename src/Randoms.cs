using System.Runtime.CompilerServices;
using System.Text;

public static class Randoms
    {
        #region Public properties

        /// <summary>
        /// Each thread gets its own instance, so no locking is needed and threads never share
        /// state.
        /// </summary>
        public static RandomAdapter<XorShiftRandom> SharedRandom => RandomInstanceLocal.Value!;

        #endregion

        #region Random

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int NextIndex(int value)
        {
            // The upper bound is exclusive: the result is in 0 to value − 1.
            return SharedRandom.Next(0, value);
        }

        public static T? RandomElement<T>(IReadOnlyList<T?>? items, T? defaultResult = default)
        {
            // An empty or null list gives defaultResult; null elements can still be returned.
            return items is null || items.Count < 1
                ? defaultResult
                : items[SharedRandom.Next(items.Count)];
        }

        public static T? RandomElementOrDefault<T>(IReadOnlyList<T?>? items, T? defaultResult = default)
        {
            return RandomElement(items, defaultResult);
        }

        public static string RandomString(int length, IReadOnlyList<char>? alphabet = null)
        {
            if (length <= 0)
            {
                return "";
            }

            // An empty alphabet would make NextIndex(0) return 0 and the indexing throw.
            IReadOnlyList<char> localAlphabet = alphabet ?? CharUtil.PunctuationSetN;
            int alphabetLength = localAlphabet.Count;
            StringBuilder result = new();

            for (int i = 1; i <= length; i++)
            {
                result.Append(localAlphabet[NextIndex(alphabetLength)]);
            }

            return result.ToString();
        }

        #endregion

        #region Private fields

        // ReSharper disable once InconsistentNaming
        private static int initialSeed = SeedGenerator.TimeSeed;

        /// <summary>
        /// Each thread's seed is one more than the previous one, so threads started together still
        /// get different sequences.
        /// </summary>
        private static readonly ThreadLocal<RandomAdapter<XorShiftRandom>> RandomInstanceLocal = new(
            () => new(new XorShiftRandom(Interlocked.Increment(ref initialSeed)))
        );

        /// <summary>
        /// Holds each byte value 0–255 exactly once, shuffled once when the type initialises.
        /// </summary>
        public static readonly byte[] AllBytes = (byte[])Enumerable.Range(0, 256).Select(static value => (byte)value).ToArray().Shuffle();

        #endregion
    }
