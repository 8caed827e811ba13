using System;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

/// <summary>
/// Static helpers for regular expression based replacement and matching.
/// </summary>
public static class RegexHelper
{
    public static readonly TimeSpan RegexTimeout;

    private static readonly RegexOptions[] RegexOptionSet;

    /// <summary>
    /// Performs a string replacement using a given regular expression.
    /// </summary>
    /// <param name="sourceString">Source string</param>
    /// <param name="searchString">Regex expression to search string.</param>
    /// <param name="replaceString">Target string to replace.</param>
    /// <param name="options">Regular expression options.</param>
    /// <param name="count">Number of allowed repetitions.</param>
    /// <param name="sqlWild">Let exceptions propagate to the caller.</param>
    /// <returns>Replaced string.</returns>
    public static string ReplaceRegex(string sourceString, string searchString, string replaceString, RegexOptions options = RegexOptions.None, int count = 0, bool sqlWild = false)
    {
        if (string.IsNullOrEmpty(sourceString) || string.IsNullOrEmpty(searchString)) return sourceString;
        try { return count < 1 ? Regex.Replace(sourceString, searchString, replaceString, options) : new Regex(searchString, options).Replace(sourceString, replaceString, count); } catch (Exception) when (!sqlWild) { return sourceString; }
    }

    /// <summary>
    /// Performs a transformation on each match using a given regex.
    /// </summary>
    /// <param name="sourceString">Source string to transform.</param>
    /// <param name="expression">Regular expression to find the matches.</param>
    /// <param name="transformer">Transformation applied to the text of each match.</param>
    /// <param name="sqlWild">Let exceptions propagate to the caller.</param>
    /// <returns>Result of regular expression replacement at every match location</returns>
    public static string ReplaceMatches(string sourceString, Regex expression, Func<string, string> transformer, bool sqlWild = false)
    {
        // Fast path checks.
        if (string.IsNullOrEmpty(sourceString) || ReferenceEquals(expression, null) || ReferenceEquals(transformer, null)) return sourceString;

        // Wrap the operation in a try catch filter so that exceptions handling requests can be processed.
        try
        {
            // Initial variables for tracking the runtime state.
            var workingSpan = sourceString.AsSpan();
            var valueMatchEnumerator = expression.EnumerateMatches(workingSpan);

            // Perform a quick scan to determine if any replacements are possible.
            if (!valueMatchEnumerator.MoveNext()) return sourceString;

            // Use a string builder to to handle the stream of with all replace perform segments.
            PooledCharBuffer processedStringBuilder = default;

            // Utilize a try finally for proper resource handling.
            try
            {
                // Initial variables for tracking state through the run.
                var searchOffset = 0;

                // Iterate and replace through the enumerator spans.
                do
                {
                    // Copy the current match.
                    var currentMatch = valueMatchEnumerator.Current;

                    // Copy the text between matches, if there is any.
                    if (currentMatch.Index > searchOffset)
                    {
                        var localMatchIndex = searchOffset;
                        processedStringBuilder.AppendSpan(workingSpan.Slice(localMatchIndex, currentMatch.Index - localMatchIndex));
                    }

                    // Write the perform replacement operation.
                    if (currentMatch.Length > 0)
                        processedStringBuilder.AppendString(transformer(workingSpan.Slice(currentMatch.Index, currentMatch.Length).ToString()));

                    // Move the offset past the current processed segment an continue the transformations.
                    searchOffset = currentMatch.Index + currentMatch.Length;

                } while (valueMatchEnumerator.MoveNext());

                // Copy anything that trailed after the last match.
                if (workingSpan.Length > searchOffset)
                {
                    ref var localWorkingSpan = ref workingSpan;
                    var localMatchIndex = searchOffset;
                    processedStringBuilder.AppendSpan(localWorkingSpan.Slice(localMatchIndex, localWorkingSpan.Length - localMatchIndex));
                }

                // Return the completed transformed string value.
                return processedStringBuilder.ReleaseString();
            }
            finally
            {
                // Close processing operations in the string builder.
                processedStringBuilder.Release();
            }
        }

        // Capture exception for later evaluation and return location.
        catch (Exception) when (!sqlWild) { return sourceString; }
    }

    /// <summary>
    /// Performs a transformation on each match of a given regular expression pattern.
    /// </summary>
    /// <param name="sourceString">Source string</param>
    /// <param name="searchString">Regex expression to search string.</param>
    /// <param name="transformer">Transformation applied to the text of each match.</param>
    /// <param name="options">Regular expression options.</param>
    /// <param name="sqlWild">Let exceptions propagate to the caller.</param>
    /// <returns>Transformed string.</returns>
    public static string ReplacePattern(string sourceString, string searchString, Func<string, string> transformer, RegexOptions options = RegexOptions.None, bool sqlWild = false)
    {
        if (!StringHelpers.IsNullOrEmptyText(searchString)) return ReplaceMatches(sourceString, new Regex(searchString, options), transformer, sqlWild);
        return sourceString;
    }

    /// <summary>
    /// Capture string callback to perform custom logic on a transformation based on each match using a given regex.
    /// Represents a method that modifies or replaces matched text in a regular expression operation.
    /// </summary>
    /// <param name="sourceString">Source string to transform.</param>
    /// <param name="expression">Regular expression to evaluate source transformation.</param>
    /// <param name="transformer">Transformation operator to process result before putting back into processing buffer.</param>
    /// <param name="context">State passed to the transformer.</param>
    /// <param name="captureOperation">Capture operation type to control error handling (Propagate, IgnoreError, ActionOnException).</param>
    public static string ReplaceMatchesWithState<T0>(string sourceString, Regex expression, Func<ReadOnlySpan<char>, T0, ReadOnlySpan<char>> transformer, T0 context, ChannelKind captureOperation = ChannelKind.Propagate)
    {
        // Fast path checks.
        if (string.IsNullOrEmpty(sourceString) || ReferenceEquals(expression, null) || ReferenceEquals(transformer, null)) return sourceString;

        // Wrap the operation in a try catch filter so that exceptions handling requests can be processed.
        try
        {
            // Initial variables for tracking the runtime state.
            var workingSpan = sourceString.AsSpan();
            var valueMatchEnumerator = expression.EnumerateMatches(workingSpan);

            // Perform a quick scan to determine if any replacements are possible.
            if (!valueMatchEnumerator.MoveNext()) return sourceString;

            // Use a string builder to to handle the stream of with all replace perform segments.
            PooledCharBuffer processedStringBuilder = default;

            // Utilize a try finally for proper resource handling.
            try
            {
                // Initial variables for tracking state through the run.
                var searchOffset = 0;

                // Iterate and replace through the enumerator spans.
                do
                {
                    // Copy the current match.
                    var currentMatch = valueMatchEnumerator.Current;

                    // Copy the text between matches, if there is any.
                    if (currentMatch.Index > searchOffset)
                    {
                        var localMatchIndex = searchOffset;
                        processedStringBuilder.AppendSpan(workingSpan.Slice(localMatchIndex, currentMatch.Index - localMatchIndex));
                    }

                    // Write the perform replacement operation.
                    if (currentMatch.Length > 0)
                    {
                        // Capture a transformation call to prevent exception above from propagating.
                        ReadOnlySpan<char> transformation = workingSpan.Slice(currentMatch.Index, currentMatch.Length);
                        try { transformation = transformer(transformation, context); }
                        catch when (captureOperation == ChannelKind.IgnoreError) { }

                        // Record the transformed segment.
                        processedStringBuilder.AppendSpan(transformation);
                    }

                    // Move the offset past the current processed segment an continue the transformations.
                    searchOffset = currentMatch.Index + currentMatch.Length;

                } while (valueMatchEnumerator.MoveNext());

                // Copy anything that trailed after the last match.
                if (workingSpan.Length > searchOffset)
                {
                    ref var localWorkingSpan = ref workingSpan;
                    var localMatchIndex = searchOffset;
                    processedStringBuilder.AppendSpan(localWorkingSpan.Slice(localMatchIndex, localWorkingSpan.Length - localMatchIndex));
                }

                // Return the completed transformed string value.
                return processedStringBuilder.ReleaseString();
            }
            finally
            {
                // Close processing operations in the string builder.
                processedStringBuilder.Release();
            }
        }

        // Capture exception for later evaluation and return location.
        catch when (captureOperation == ChannelKind.ActionOnException) { return sourceString; }
    }

    /// <summary>
    /// Capture string callback to perform custom logic on a transformation based on each match using a given regex pattern.
    /// Represents a method that modifies or replaces matched text in a regular expression operation.
    /// </summary>
    /// <param name="sourceString">Source string to transform.</param>
    /// <param name="searchString">Regular expression pattern to evaluate source transformation.</param>
    /// <param name="transformer">Transformation operator to process result before putting back into processing buffer.</param>
    /// <param name="context">State passed to the transformer.</param>
    /// <param name="options">Regular expression options.</param>
    /// <param name="captureOperation">Capture operation type to control error handling (Propagate, IgnoreError, ActionOnException).</param>
    public static string ReplacePatternWithState<T0>(string sourceString, string searchString, Func<ReadOnlySpan<char>, T0, ReadOnlySpan<char>> transformer, T0 context, RegexOptions options = RegexOptions.None, ChannelKind captureOperation = ChannelKind.Propagate)
    {
        // Fast path checks.
        if (!StringHelpers.IsNullOrEmptyText(searchString)) return ReplaceMatchesWithState(sourceString, new Regex(searchString, options), transformer, context, captureOperation);
        return sourceString;
    }

    /// <summary>
    /// Verifies a given regular expression pattern matches any portion of the input string.
    /// </summary>
    /// <param name="input">String to evaluate regex match on.</param>
    /// <param name="pattern">Regex pattern to test on input.</param>
    /// <param name="options">Regular expression parsing options.</param>
    /// <returns>If the input has at least one match using the given pattern.</returns>
    public static bool IsMatch(string? input, string pattern, RegexOptions options = RegexOptions.None)
    {
        return input != null && Regex.IsMatch(input, pattern, options);
    }

    /// <summary>
    /// Performs a regular expression match to determine if a value exists using a regular expression.
    /// Gets the first successful match, or null when there is none or the evaluation fails.
    /// </summary>
    /// <param name="input"></param>
    /// <param name="pattern"></param>
    /// <param name="options"></param>
    public static Match? FindMatch(string input, string pattern, RegexOptions options = RegexOptions.None)
    {
        // Fast path checks.
        if (string.IsNullOrEmpty(input) || string.IsNullOrEmpty(pattern)) return null;

        try
        {
            // Check for a matching expression value.
            var result = Regex.Match(input, pattern, options);

            // Check if matches.
            if (result is not null && result.Success) return result;
        }
        #region Exception Handling
        catch
        {
        }
        #endregion

        // Return null identifying there is no match.
        return null;
    }

    /// <summary>
    /// Static class for formatting helpers.
    /// </summary>
    public static class FormatHelper
    {
        /// <summary>
        /// Formats the given text after a prefix and before a closing parenthesis.
        /// </summary>
        /// <param name="path"></param>
        public static string FormatParenthesized(ReadOnlySpan<char> path)
        {
            var interpolatedStringHandler = new DefaultInterpolatedStringHandler(4, 1);
            interpolatedStringHandler.AppendLiteral(Decoder2.Decode("‌‍â€Œâ€̨\u200dâ€⁪́"));
            interpolatedStringHandler.AppendFormatted(path);
            interpolatedStringHandler.AppendLiteral(")");
            return interpolatedStringHandler.ToStringAndClear();
        }
    }
}
