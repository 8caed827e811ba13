using System;
using System.Buffers;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

public static partial class StringHelpers
{
    public static readonly String[] NewLines = new String[] { "\r\n", "\n" };
    public static readonly String[] EmptyStrings = new String[] { "" };
    public static readonly CompareInfo InvariantCompare = System.Globalization.CultureInfo.InvariantCulture.CompareInfo;
    public static readonly TextInfo InvariantText = System.Globalization.CultureInfo.InvariantCulture.TextInfo;

    /// <summary>
    /// Entries follow the StringComparison enum order, the same as the comparers array below.
    /// </summary>
    private static readonly (CompareInfo, CompareOptions)[] comparisonSettings = new (CompareInfo, CompareOptions)[]
    {
        (CultureInfo.CurrentCulture.CompareInfo, CompareOptions.None),
        (CultureInfo.CurrentCulture.CompareInfo, CompareOptions.IgnoreCase),
        (CultureInfo.InvariantCulture.CompareInfo, CompareOptions.None),
        (CultureInfo.InvariantCulture.CompareInfo, CompareOptions.IgnoreCase),
        (CultureInfo.InvariantCulture.CompareInfo, CompareOptions.Ordinal),
        (CultureInfo.InvariantCulture.CompareInfo, CompareOptions.OrdinalIgnoreCase)
    };

    private static readonly StringComparer[] comparers = new StringComparer[]
    {
        StringComparer.CurrentCulture,
        StringComparer.CurrentCultureIgnoreCase,
        StringComparer.InvariantCulture,
        StringComparer.InvariantCultureIgnoreCase,
        StringComparer.Ordinal,
        StringComparer.OrdinalIgnoreCase
    };

    [ThreadStatic]
    private static StringBuilder cachedBuilder;

    /// <summary>
    /// Converts a null-terminated string of 8-bit characters to a string and moves the pointer to the terminating zero.
    /// </summary>
    /// <param name="source">A pointer referring to a null-terminated string of 8-bit integers.</param>
    /// <param name="maxLength">The maximum number of characters to convert.</param>
    /// <returns>The string consisting of the corresponding `char`s.</returns>
    public static unsafe String PointerToString(ref Byte* source, Int32 maxLength = Int32.MaxValue)
    {
        // The start is kept because the caller's pointer is moved forward by the scan below.
        var start = source;
        while (*source != 0) source++;

        // The pointer difference is a 64-bit count; clamping it against maxLength before the cast
        // keeps the result within Int32 range.
        var length = (Int32)Int64.Min(source - start, maxLength);
        // A zero or negative maxLength, or an immediate terminator, yields an empty string; the
        // pointer has still been advanced to the zero byte.
        if (length <= 0) return "";

        // The string is created at the clamped length, so with maxLength smaller than the data the
        // pointer still ends on the zero byte while only the first maxLength bytes are converted.
        return String.Create(length, (IntPtr)start, (chars, address) =>
        {
            // Each byte is widened to a char with no decoding, so only values 0 to 255 map one to
            // one; multi-byte encodings come out as separate characters.
            var current = (Byte*)address.ToPointer();
            for (Int32 index = 0; index < chars.Length; index++)
                chars[index] = (Char)(*current++);
        });
    }

    /// <summary>
    /// Appends the characters of a string segment to the `StringBuilder` object.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.AggressiveInlining)]
    public static StringBuilder AppendSegment(this StringBuilder builder, StringSegment segment) => builder.Append(segment.AsSpan());

    /// <summary>
    /// Returns a new string in which the first or the last character is converted to lowercase.
    /// </summary>
    /// <param name="text">The source string.</param>
    /// <param name="position">Which character to convert.</param>
    /// <param name="culture">The culture to use, or `null` for the invariant culture.</param>
    [MethodImplAttribute(MethodImplOptions.AggressiveInlining)]
    public static String LowerFirstOrLast(this String text, ValidationLevel position = ValidationLevel.Start, CultureInfo culture = null)
    {
        if (String.IsNullOrEmpty(text)) return "";

        // A single character takes the whole-string path, which avoids the span slicing used for
        // longer strings.
        if (text.Length < 2) return culture == null ? text.ToLowerInvariant() : text.ToLower(culture);

        // Any position other than exactly Start, including End or both flags, lowers the last
        // character.
        if (position != ValidationLevel.Start)
        {
            var head = text.AsSpan(0, text.Length - 1);
            var last = culture == null ? Char.ToLowerInvariant(text[^1]) : Char.ToLower(text[^1], culture);

            // A span over the local char lets the concat build the result in one allocation.
            return String.Concat(head, new ReadOnlySpan<Char>(in last));
        }
        else
        {
            var first = culture == null ? Char.ToLowerInvariant(text[0]) : Char.ToLower(text[0], culture);

            return String.Concat(new ReadOnlySpan<Char>(in first), text.AsSpan(1));
        }
    }

    /// <summary>
    /// Compares the contents of a pointer and two `char` values.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.AggressiveInlining)]
    public static unsafe Boolean MatchesTwoChars(Char* chars, Char first, Char second) =>
       *(UInt32*)chars == ((UInt32)second << 16 | first);

    /// <summary>
    /// Compares the contents of a pointer and four `char` values.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.AggressiveInlining)]
    public static unsafe Boolean MatchesFourChars(Char* chars, Char first, Char second, Char third, Char fourth) =>
       *(UInt64*)chars == ((UInt64)fourth << 48 | (UInt64)third << 32 | (UInt64)second << 16 | first);

    /// <summary>
    /// Checks if the first character of a span equals one of two characters.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.AggressiveInlining)]
    public static Boolean StartsWithAny(this ReadOnlySpan<Char> span, Char first, Char second) =>
         span.Length > 0 && (span[0] == first || span[0] == second);

    /// <summary>
    /// Checks if the last character of a string equals one of two characters.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.AggressiveInlining)]
    public static Boolean EndsWithAny(this String text, Char first, Char second)
    {
        if (text == null) return false;

        var last = text.Length - 1;
        return last >= 0 && (text[last] == first || text[last] == second);
    }

    /// <summary>Gets the number of occurrences of either of two characters at the start and/or the end of a string.</summary>
    /// <param name="text">The string to examine.</param>
    /// <param name="sides">Whether the start, the end, or both are examined.</param>
    /// <param name="first">The first of two characters to be searched for.</param>
    /// <param name="second">Second of two characters to be searched.</param>
    /// <returns> The number of occurrences of the specified characters in the string.</returns>
    public static Int32 CountTrimmedChars(this String text, ValidationLevel sides, Char first, Char second)
    {
        // A zero flag set examines neither side.
        if (String.IsNullOrEmpty(text) || sides == 0) return 0;

        var count = 0;
        var span = text.AsSpan();

        var index = 0;
        if ((sides & ValidationLevel.Start) == ValidationLevel.Start)
        {
            // The start scan stops at the first character that is neither first nor second, so
            // index equals the leading run length.
            index = 0;
            for (; index < span.Length; index++)
            {
                var current = span[index];
                if (current != first && current != second) break;
            }
        }
        count += index;
        // When every character matched from the start, the end scan is skipped so no character is
        // counted twice.
        if (count == span.Length) return count;

        if ((sides & ValidationLevel.End) == ValidationLevel.End)
        {
            // The end scan stops at the leading run's boundary; e.g. "xxabxx" with both sides
            // counts 2 + 2 = 4.
            var leading = count;
            index = span.Length - 1;
            // count grows once per visited character before the break is tested, matching the
            // number of trailing matches.
            for (; index >= leading; count++, index--)
            {
                var current = span[index];
                if (current != first && current != second) break;
            }
        }
        return count;
    }

    /// <summary>
    /// Determines whether the string is `null` or an empty string.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.AggressiveInlining)]
    public static Boolean IsNullOrEmptyText(this String text) => String.IsNullOrEmpty(text);

    /// <summary>
    /// Determines whether a string is `null`, an empty string `""`, or a string that contains only white-space.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.AggressiveInlining)]
    public static Boolean IsBlank(this String text) => String.IsNullOrWhiteSpace(text);

    /// <summary>
    /// Check that the string is not null or an empty string.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.AggressiveInlining)]
    public static Boolean HasText(this String text) => !String.IsNullOrEmpty(text);

    /// <summary>
    /// Check that the string is not empty or contains only white-space.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.AggressiveInlining)]
    public static Boolean IsNotBlank(this String text) => !String.IsNullOrWhiteSpace(text);

    /// <summary>
    /// Returns the original value of the string if it is not blank, or else returns `null`.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.AggressiveInlining)]
    public static String NullIfBlank(this String text) =>
        String.IsNullOrWhiteSpace(text) ? null : text;

    /// <summary>
    /// If the string is not empty, the raw value is returned, otherwise `null`.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.AggressiveInlining)]
    public static String NullIfEmpty(this String text) =>
        String.IsNullOrEmpty(text) ? null : text;

    /// <summary>
    /// Checks if two strings are the same; when <paramref name="emptyEqualsNull"/> is set, `null` and empty strings are treated as equal.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.AggressiveInlining)]
    public static Boolean EqualsWithComparison(this String first, String second, StringComparison comparison = StringComparison.Ordinal, Boolean emptyEqualsNull = true)
    {
        if (!emptyEqualsNull) return String.Equals(first, second, comparison);

        // With emptyEqualsNull, null and "" compare equal to each other but not to any non-empty
        // string.
        if (!String.IsNullOrEmpty(first)) return String.Equals(first, second, comparison);
        else return String.IsNullOrEmpty(second);
    }

    /// <summary>
    /// Checks if two strings are the same using ordinal comparison; when <paramref name="emptyEqualsNull"/> is set, `null` and empty strings are treated as equal.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.AggressiveInlining)]
    public static Boolean EqualsOrBothEmpty(this String first, String second, Boolean emptyEqualsNull = true)
    {
        if (!emptyEqualsNull) return String.Equals(first, second, StringComparison.Ordinal);

        if (!String.IsNullOrEmpty(first)) return String.Equals(first, second, StringComparison.Ordinal);
        else return String.IsNullOrEmpty(second);
    }

    /// <summary>
    /// Gets the `StringComparer` object that matches the given `StringComparison` value.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.AggressiveInlining)]
    public static StringComparer GetComparer(this StringComparison comparison) => comparers[(Int32)comparison];

    /// <summary>
    /// Returns the first parameter reference if the first parameter string is not `null` or empty, otherwise the contents of the second parameter are returned.
    /// </summary>
    /// <param name="text">The string to return if it is not `null` or an empty string.</param>
    /// <param name="fallback">The backup string to return if the string in the first parameter is `null` or an empty string.</param>
    [MethodImplAttribute(MethodImplOptions.AggressiveInlining)]
    public static String FirstNonEmpty(this String text, String fallback) =>
          String.IsNullOrEmpty(text) ? fallback : text;

    /// <summary>
    /// Gets a string of the specified number of characters, starting with the first character.
    /// </summary>
    /// <param name="text">The source string.</param>
    /// <param name="length">The number of characters contained in the returned string. If it is not positive, `""` is returned, and if it is greater than or equal to the number of characters in the string then the entire string is returned.</param>
    /// <param name="suffix">A string appended to the shortened string.</param>
    public static String TruncateWithSuffix(this String text, Int32 length, String suffix = "")
    {
        // A null text gives "" rather than null, even when length is positive.
        if (String.IsNullOrEmpty(text) || length <= 0) return "";
        // The suffix is only added when characters were actually cut off.
        if (length >= text.Length) return text;

        if (!String.IsNullOrEmpty(suffix))
            return text.Substring(0, length) + suffix;
        else
            return text.Substring(0, length);
    }

    /// <summary>
    /// Removes the specified number of characters from the end of the string.
    /// </summary>
    public static String RemoveLastChars(this String text, Int32 count)
    {
        // A null or empty text, or a count covering the whole string, gives "".
        if (String.IsNullOrEmpty(text) || count >= text.Length) return "";
        if (count <= 0) return text;

        return text.Substring(0, text.Length - count);
    }

    /// <summary>
    /// Removes all occurrences of a substring from the end of a string.
    /// </summary>
    public static String TrimEndOccurrences(this String text, String suffix, StringComparison comparison = StringComparison.Ordinal)
    {
        if (String.IsNullOrEmpty(text)) return "";
        if (String.IsNullOrEmpty(suffix)) return text;

        var segment = CharUtil.WrapString(text);
        // Loops so repeated suffixes are all removed; e.g. "a--" with "-" becomes "a". The
        // empty-suffix check above prevents an endless loop.
        while (segment.EndsWith(suffix, comparison))
            segment = segment.Slice(0, segment.Length - suffix.Length, ChannelKind.Length);

        return segment.ToString();
    }

    /// <summary>
    /// Puts the prefix before a non-empty string; an empty string stays empty.
    /// </summary>
    public static String PrependIfNotEmpty(this String text, String prefix)
    {
        if (String.IsNullOrEmpty(text)) return "";
        return prefix + text;
    }

    /// <summary>
    /// Concatenates the specified `string` instance and the `ReadOnlySpan{Char}` character sequence of characters.
    /// </summary>
    public static String ConcatWithSpan(this String text, ReadOnlySpan<Char> span)
    {
        if (!String.IsNullOrEmpty(text))
            return span.IsEmpty ? text : $"{text}{span}";
        else
            return span.ToString();
    }

    /// <summary>
    /// Appends the suffix to the string when the condition is `true`.
    /// </summary>
    public static String AppendIf(this String text, Boolean condition, String suffix)
    {
        // A null text with a true condition gives just the suffix, since concatenation treats null
        // as empty.
        var result = condition ? text + suffix : text;
        return result ?? "";
    }

    /// <summary>
    /// Appends the suffix to a non-empty string; for an empty string the fallback is returned.
    /// </summary>
    public static String AppendOrDefault(this String text, String suffix, String fallback = "")
    {
        if (String.IsNullOrEmpty(text)) return fallback;
        return text + suffix;
    }

    /// <summary>
    /// Joins two strings with the separator when both are not empty; otherwise returns the first string.
    /// </summary>
    public static String JoinNonEmpty(this String first, String second, String separator = "")
    {
        if (!String.IsNullOrEmpty(first) && !String.IsNullOrEmpty(second))
            return first + separator + second;
        // When either part is empty the first string is returned as-is, which may be null.
        return first;
    }

    /// <summary>
    /// Append <c>second</c> to string <c>first</c> with separator <c>separator</c>.
    /// </summary>
    public static String JoinWithSeparator(this String first, String second, String separator = "", Boolean alwaysSeparate = false) =>
        String.IsNullOrEmpty(second) ? first :
        first + (alwaysSeparate || !String.IsNullOrEmpty(first) ? separator : "") + second;

    /// <summary>
    ///  Encapsulates the string with `&lt;tag&gt;text&lt;/tag&gt;`.
    /// </summary>
    /// <param name="text">The text being encapsulated.</param>
    /// <param name="tag">The tag name.</param>
    /// <param name="emptyIfTextEmpty">Whether an empty string is returned when the text is empty.</param>
    /// <param name="wrap">Whether the tag is added at all.</param>
    public static String WrapWithTag(this String text, String tag, Boolean emptyIfTextEmpty = true, Boolean wrap = true)
    {
        // With emptyIfTextEmpty false an empty text still gets tags, e.g. "<x></x>".
        if (String.IsNullOrEmpty(text) && emptyIfTextEmpty) return "";
        if (!wrap || String.IsNullOrEmpty(tag)) return text ?? "";

        // Length is text plus the tag twice plus five markup chars "<", ">", "<", "/", ">"; e.g.
        // "b" with "x" gives 1 + 2 + 5 = 8 for "<x>b</x>".
        return String.Create((text?.Length ?? 0) + tag.Length * 2 + 5, (text, tag), (buffer, state) =>
        {
            var position = 0;
            ReadOnlySpan<Char> name = state.tag.AsSpan();

            buffer[position++] = '<';
            if (name.Length > 0)
            {
                name.CopyTo(buffer[position..]);
                position += name.Length;
            }
            buffer[position++] = '>';

            var content = state.text.AsSpan();
            if (content.Length > 0)
            {
                content.CopyTo(buffer[position..]);
                position += content.Length;
            }

            buffer[position++] = '<';
            buffer[position++] = '/';
            if (name.Length > 0)
            {
                name.CopyTo(buffer[position..]);
                position += name.Length;
            }
            // The final '>' fills the last slot, so the buffer is exactly full.
            buffer[position] = '>';
        });
    }

    /// <summary>
    /// Wraps the string in the opening and closing characters of the given delimiter.
    /// </summary>
    public static String WrapWithDelimiters(this String text, FileSignature? delimiter, Boolean emptyIfTextEmpty = true)
    {
        if (emptyIfTextEmpty && String.IsNullOrEmpty(text)) return "";
        if (delimiter == null) return text ?? "";

        // The opening and closing characters come from the delimiter value passed in.
        CharUtil.SplitIntoChars(delimiter.Value, out var open, out var close);

        return open + text + close;
    }

    /// <summary>
    /// Splits a camel-case string into words by inserting a space before uppercase characters.
    /// </summary>
    public static String SplitCamelCase(this String text)
    {
        var source = text;
        var separator = " ";
        var position = ValidationLevel.Start;
        Func<Char, Boolean> predicate = CharUtil.IsUpperCaseChar;
        // Inserts a space before each uppercase character, skipping index 0 so a leading capital
        // gets no space in front of it.
        return InsertAroundMatches(source, separator, position, predicate, IntegerRange<Int32>.From(1, null));
    }

    public static unsafe String InsertAroundMatches(this String text, String insert, ValidationLevel position, Func<Char, Boolean> predicate, IntegerRange<Int32> range = default)
    {
        // Returns the text unchanged when the insert is empty or the range does not resolve to a
        // valid start, end and count.
        if (String.IsNullOrEmpty(insert) || !CoreHelpers.TryGetTextRange<Int32>(ref range, text, out var start, out var end, out var count))
            return text;

        var buffer = default(PooledCharBuffer);
        try
        {
            // Characters before the range are copied unchanged.
            if (start > 0)
                buffer.AppendSpan(text.AsSpan(0, start));

            fixed (Char* chars = text)
            {
                var current = chars + start;

                while (count-- > 0)
                {
                    // With both flags set, the insert goes on both sides of a matching character.
                    if ((position & ValidationLevel.Start) == ValidationLevel.Start)
                        if (predicate(*current))
                            buffer.AppendString(insert);

                    buffer.AppendChar(*current);

                    if ((position & ValidationLevel.End) == ValidationLevel.End)
                        if (predicate(*current))
                            buffer.AppendString(insert);

                    current++;
                }
            }

            // end is inclusive, so characters after end + 1 are the unchanged tail.
            if (end < text.Length - 1)
                buffer.AppendSpan(text.AsSpan(end + 1));

            return buffer.ToString();
        }
        finally
        {
            // The pooled buffer is released even if the predicate throws.
            buffer.Release();
        }
    }

    public static String InsertEvery(this String text, String insert, Int32 interval, ValidationLevel edges = default)
    {
        // An interval longer than the text, or below 1, returns the text unchanged.
        if (String.IsNullOrEmpty(text) || String.IsNullOrEmpty(insert) || interval < 1 || interval > text.Length)
            return text ?? "";
        var (atStart, atEnd) = CoreHelpers.DecodeFlags(edges);
        var edgeCount = (atStart ? 1 : 0) + (atEnd ? 1 : 0);

        // innerCount is the number of separators between chunks; an exact multiple has no trailing
        // partial chunk, so one fewer is needed; e.g. 6 chars every 3 gives 1 inner separator, 7
        // chars gives 2.
        var (innerCount, remainder) = Int32.DivRem(text.Length, interval);
        if (remainder == 0) innerCount--;

        var extraLength = (innerCount + edgeCount) * insert.Length;
        // No inner separators and no edges means nothing to insert.
        if (extraLength < 1) return text;


        return String.Create(text.Length + extraLength, (text, insert, interval, innerCount, atStart, atEnd), (buffer, state) =>
        {
            ReadOnlySpan<Char> separator = state.Item2.AsSpan();
            ReadOnlySpan<Char> rest = state.Item1.AsSpan();

            if (state.Item5)
            {
                separator.CopyTo(buffer);
                buffer = buffer.Slice(separator.Length);
            }

            for (var index = 0; index < state.Item4; index++)
            {
                ReadOnlySpan<Char> chunk = rest[0..state.Item3];
                chunk.CopyTo(buffer);
                buffer = buffer[chunk.Length..];

                // The slice is skipped when only one full chunk remains, leaving rest at that
                // length; the copy after the loop then runs only if a partial chunk exists.
                if (rest.Length > state.Item3) rest = rest.Slice(state.Item3);

                separator.CopyTo(buffer);
                buffer = buffer.Slice(separator.Length);
            }

            if (rest.Length > 0) { rest.CopyTo(buffer); buffer = buffer.Slice(rest.Length); }

            if (state.Item6) separator.CopyTo(buffer);
        });
    }

    public static String JoinRange(this String[] values, String separator, IntegerRange<Int32> range = default)
    {
        if (CoreHelpers.TryGetArrayRange<Int32, String>(ref range, values, out var start, out _, out var count))
        {
            if (!String.IsNullOrEmpty(separator)) return String.Join(separator, values, start, count);

            // With no separator, a sub-range is concatenated through Take and Skip, and the full
            // array is concatenated directly.
            if (count != values.Length) return String.Concat(start == 0 ? values.Take(count) : values.Skip(start).Take(count));

            return String.Concat(values);
        }
        return "";
    }

    public static String JoinSpan(this String separator, ReadOnlySpan<String> values)
    {
        if (values.IsEmpty) return "";
        if (String.IsNullOrEmpty(separator)) return String.Concat(values);

        var builder = RentBuilder();
        foreach (var value in values)
        {
            // Null or empty values are skipped, so they add no doubled separators.
            if (String.IsNullOrEmpty(value)) continue;

            builder.Append(value);
            builder.Append(separator);
        }

        // The trailing separator is cut off; if every value was empty, the builder is empty and
        // the length would be negative.
        return ReturnBuilder(builder, 0, builder.Length - separator.Length);
    }

    public static unsafe String RemoveChar(this String text, Char removed)
    {
        if (String.IsNullOrEmpty(text)) return text;

        var remaining = text.Length;
        var buffer = new Char[remaining];

        fixed (Char* source = text, target = &buffer[0])
        {
            var read = source;
            var write = target;

            while (remaining-- > 0)
            {
                *write = *read++;
                // Each char is written first and the write pointer advances only when it is kept,
                // so removed chars are overwritten by the next one.
                if (*write != removed)
                    write++;
            }

            // The pointer difference is the number of kept characters.
            return new String(buffer, 0, (Int32)(write - target));
        }
    }

    public static String RemoveChars(this String text, ReadOnlySpan<Char> removed)
    {
        if (String.IsNullOrEmpty(text) || removed.IsEmpty) return text;

        return new String(FilterChars(text.AsSpan(), removed));
    }

    public static String RemoveCharsFrom(this ReadOnlySpan<Char> chars, ReadOnlySpan<Char> removed)
    {
        if (chars.IsEmpty) return "";
        if (removed.IsEmpty) return new String(chars);

        return new String(FilterChars(chars, removed));
    }

    public static ReadOnlySpan<Char> FilterChars(ReadOnlySpan<Char> chars, ReadOnlySpan<Char> removed)
    {
        // The buffer is sized for the worst case of nothing removed; the returned span covers only
        // the kept prefix.
        var buffer = new Char[chars.Length];
        var length = 0;

        for (var index = 0; index < chars.Length; index++)
        {
            var current = chars[index];
            var found = false;

            // A linear scan per character costs chars.Length × removed.Length comparisons, which
            // suits short removal sets.
            for (var k = 0; k < removed.Length; k++)
                if (current == removed[k]) { found = true; break; }

            if (!found)
                buffer[length++] = current;
        }

        return SpanUtilities.AsReadOnlySpanRange(buffer, 0, length);
    }

    public static String ReplaceAnyOf(this String text, ReadOnlySpan<Char> replacement) => ReplaceWithMap(text, default, replacement);

    public static String ReplaceRange(this String text, Int32 start, Int32 end, ReadOnlySpan<Char> replacement)
    {
        if (start > 0)
        {
            // start and end are inclusive indexes; a start of zero or less keeps no prefix, and an
            // end at or past the last index keeps no suffix.
            if (end < text.Length - 1)
            {
                return String.Concat(
                    text.Substring(0, start).AsSpan(),
                    replacement,
                    text.Substring(end + 1).AsSpan());
            }
            else
            {
                return String.Concat(
                    text.Substring(0, start).AsSpan(),
                    replacement);
            }
        }
        else
        {
            if (end < text.Length - 1)
            {
                return String.Concat(
                    replacement,
                    text.Substring(end + 1).AsSpan());
            }
            else
            {
                return new String(replacement);
            }
        }
    }

    public static String ReplaceAll(this String text, String oldValue, String newValue)
    {
        if (String.IsNullOrEmpty(text)) return "";
        if (String.IsNullOrEmpty(oldValue)) return text;

        // Matches ordinally and with an empty oldValue already excluded, which String.Replace
        // would reject.
        return text.Replace(oldValue, newValue, StringComparison.Ordinal);
    }

    public static unsafe String ReplaceWithChar(this String text, String pattern, Char replacement)
    {
        if (String.IsNullOrEmpty(text) || String.IsNullOrEmpty(pattern) || text.Length < pattern.Length)
            return text;

        var builder = new StringBuilder();

        var textLength = text.Length;
        var patternLength = pattern.Length;

        fixed (Char* source = text, target = pattern)
        {
            Int32 copied = 0, index = 0;
            // Matches do not overlap: after a hit the scan resumes past the whole pattern, so
            // "aaa" with "aa" yields the replacement then "a".
            while (index <= textLength - patternLength)
            {
                var matched = true;
                for (var offset = 0; offset < patternLength; offset++)
                    if (source[index + offset] != target[offset]) { matched = false; break; }

                if (matched)
                {
                    builder.Append(replacement);
                    index += patternLength;
                }
                else
                {
                    builder.Append(source[index]);
                    index++;
                }
                // copied marks where the scan stopped so the tail shorter than the pattern is
                // appended after the loop.
                copied = index;
            }

            if (copied < text.Length)
                builder.Append(text, copied, text.Length - copied);
        }

        return builder.ToString();
    }

    public static String ReplaceEach<T0>(this String text, String pattern, Func<ReadOnlySpan<Char>, Int32, T0, ReadOnlySpan<Char>> replacer, T0 state, StringComparison comparison = StringComparison.Ordinal)
    {
        if (String.IsNullOrEmpty(text)) return "";
        if (String.IsNullOrEmpty(pattern)) return text;

        Int32 last = 0;
        Int32 found = 0;
        var occurrence = 0;

        var buffer = default(PooledCharBuffer);
        // Searching resumes after each match, so matches never overlap; occurrence counts them
        // from zero for the replacer.
        while ((found = text.IndexOf(pattern, last, comparison)) >= 0)
        {
            ReadOnlySpan<Char> match = text.AsSpan(found, pattern.Length);

            buffer.AppendSubstring(text, last, found - last);
            buffer.AppendSpan(replacer(match, occurrence++, state));

            last = found + pattern.Length;
        }

        // The text after the last match is always appended, even when nothing matched.
        buffer.AppendSubstring(text, last, text.Length - last);

        return buffer.ReleaseString();
    }

    public static String ReplaceWithMap(this String text, Func<Char, ReadOnlyMemory<Char>> map, ReadOnlySpan<Char> targets)
    {
        if (!String.IsNullOrEmpty(text)) return text.AsSpan().ReplaceCharsMapped(map, targets);
        return text;
    }

    public static String ReplaceCharsMapped(this ReadOnlySpan<Char> chars, Func<Char, ReadOnlyMemory<Char>> map, ReadOnlySpan<Char> targets)
    {
        if (chars.IsEmpty) return "";
        if (targets.IsEmpty) return new String(chars);
        // A null map removes the target characters instead of replacing them.
        if (map == null) return chars.RemoveCharsFrom(targets);

        return chars.ReplaceCharsWith(map, targets);
    }

    public static String ReplaceCharsWith(this ReadOnlySpan<Char> chars, Func<Char, ReadOnlyMemory<Char>> map, ReadOnlySpan<Char> targets)
    {
        var builder = new StringBuilder(chars.Length);

        for (var index = 0; index < chars.Length; index++)
        {
            var current = chars[index];
            var replaced = false;

            for (var k = 0; k < targets.Length; k++)
                if (current == targets[k]) { builder.Append(map(current)); replaced = true; break; }

            if (!replaced)
                builder.Append(current);
        }

        return builder.ToString();
    }

    public static Boolean ContainsOrdinal(this String text, String value) => !String.IsNullOrEmpty(text) && !String.IsNullOrEmpty(value) && text.Contains(value, StringComparison.Ordinal);

    public static Boolean ContainsOrdinalIgnoreCase(this String text, String value) => !String.IsNullOrEmpty(text) && !String.IsNullOrEmpty(value) && text.Contains(value, StringComparison.OrdinalIgnoreCase);

    public static Boolean ContainsAny(this String text, StringComparison comparison, ReadOnlySpan<String> values)
    {
        if (String.IsNullOrEmpty(text) || values.IsEmpty) return false;
        foreach (var value in values)
            if (!String.IsNullOrEmpty(value) && text.IndexOf(value, comparison) > -1) return true;

        return false;
    }

    public static Boolean ContainsAnyIgnoreCase(this String text, ReadOnlySpan<String> values) => text.ContainsAny(StringComparison.OrdinalIgnoreCase, values);

    public static Boolean ContainsAnyChar(this String text, ReadOnlySpan<Char> chars)
    {
        if (!String.IsNullOrEmpty(text) && !chars.IsEmpty)
        {
            // A single char uses the direct IndexOf overload; several chars use a span search.
            if (chars.Length != 1)
                return text.AsSpan().IndexOfAny<Char>(chars) > -1;
            else
                return text.IndexOf(chars[0], StringComparison.Ordinal) > -1;
        }
        return false;
    }

    public static Boolean EndsWithOrdinal(this String text, String value) => text != null && value != null && text.EndsWith(value, StringComparison.Ordinal);

    public static Boolean EndsWithOrdinalIgnoreCase(this String text, String value) => text != null && value != null && text.EndsWith(value, StringComparison.OrdinalIgnoreCase);

    public static Boolean EndsWithAnyOf(this String text, StringComparison comparison, ReadOnlySpan<String> values)
    {
        if (String.IsNullOrEmpty(text) || values.IsEmpty) return false;

        foreach (var value in values)
            if (!String.IsNullOrEmpty(value) && text.EndsWith(value, comparison)) return true;

        return false;
    }

    public static Boolean EndsWithAny(this String text, ReadOnlySpan<String> values) => text.EndsWithAnyOf(StringComparison.Ordinal, values);

    /// <summary>
    /// Checks to determine if the specified string is the first part of a string.
    /// </summary>
    /// <param name="text">The string to be searched.</param>
    /// <param name="value">String to search for at the start of the text.</param>
    [MethodImplAttribute(MethodImplOptions.AggressiveInlining)]
    public static Boolean StartsWithOrdinal(this String text, String value) => !String.IsNullOrEmpty(text) && !String.IsNullOrEmpty(value) && text.StartsWith(value, StringComparison.Ordinal);

    [MethodImplAttribute(MethodImplOptions.AggressiveInlining)]
    public static Boolean StartsWithOrdinalIgnoreCase(this String text, String value) => !String.IsNullOrEmpty(text) && !String.IsNullOrEmpty(value) && text.StartsWith(value, StringComparison.OrdinalIgnoreCase);

    public static Boolean IndexOfFirstMatch(this String text, StringComparison comparison, out Int32 index, ReadOnlySpan<String> prefixes) => text.AsSpan().IndexOfStartsWith(comparison, out index, prefixes);

    public static Boolean IndexOfStartsWith(this ReadOnlySpan<Char> span, StringComparison comparison, out Int32 index, ReadOnlySpan<String> prefixes) =>
        span.FindMatch(comparison, static (chars, prefix, mode) => chars.StartsWith(prefix.AsSpan(), mode), out index, prefixes);

    private static Boolean FindMatch<T0>(this ReadOnlySpan<Char> span, T0 state, Func<ReadOnlySpan<Char>, String, T0, Boolean> matcher, out Int32 index,
        ReadOnlySpan<String> candidates)
    {
        index = -1;
        if (span.IsEmpty || candidates.IsEmpty) return false;

        for (var k = 0; k < candidates.Length; k++)
        {
            var candidate = candidates[k];
            // Empty or null candidates never match; index reports the first matching candidate's
            // position in the list.
            if (!String.IsNullOrEmpty(candidate) && matcher(span, candidate, state)) { index = k; return true; }
        }
        return false;
    }

    /// <summary>
    /// Checks to determine if the string starts with any of the specified strings.
    /// </summary>
    /// <param name="text">The string to be searched.</param>
    /// <param name="prefixes">Strings to search for at the start of the text.</param>
    public static Boolean StartsWithAnyOf(this String text, ReadOnlySpan<String> prefixes)
    {
        return text.IndexOfFirstMatch(StringComparison.Ordinal, out _, prefixes);
    }

    public static Int32 IndexOfString(this IReadOnlyList<String> list, String value, StringComparison comparison = StringComparison.Ordinal, IntegerRange<Int32> range = default)
    {
        if (CoreHelpers.TryGetListRange<Int32, String>(ref range, list, out var start, out var end, out _))
        {
            // end is inclusive here, unlike a count.
            for (var index = start; index <= end; index++)
                if (String.Equals(list[index], value, comparison)) return index;
        }

        return -1;
    }

    /// <summary>
    /// Gets a cleared `StringBuilder` from the per-thread cache, or a new one if the cache is empty.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.AggressiveInlining)]
    public static StringBuilder RentBuilder()
    {
        // Taking the cached builder clears the slot, so a nested rent on the same thread gets a
        // new builder instead of sharing it.
        var builder = cachedBuilder;
        if (builder == null)
            return new StringBuilder();

        builder.Clear();
        cachedBuilder = null;

        return builder;
    }

    /// <summary>
    /// Returns the text of the builder and puts the builder back into the per-thread cache.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.AggressiveInlining)]
    public static String ReturnBuilder(this StringBuilder builder, Int32 start = 0, Int32 length = -1)
    {
        var text = length >= 0 ? builder.ToString(start, length) : builder.ToString();

        // The text is copied out before the builder goes back to the cache; the builder must not
        // be used by the caller after this.
        cachedBuilder = builder;
        builder.Clear();

        return text;
    }

    /// <summary>
    /// Appends the text to the end of the current `StringBuilder` if it is not `null` or empty.
    /// </summary>
    /// <param name="builder">The string builder.</param>
    /// <param name="text">The text to append.</param>
    /// <returns>`true` if the text was appended.</returns>
    public static Boolean AppendIfNotEmpty(this StringBuilder builder, String text)
    {
        if (text.IsNullOrEmptyText()) return false;
        builder.Append(text);
        return true;
    }

    /// <summary>
    /// Appends the specified character repeatedly to the end of the current `StringBuilder` object.
    /// </summary>
    /// <param name="builder">The string builder.</param>
    /// <param name="value">The character to append.</param>
    /// <param name="count">The number of times to append the character.</param>
    /// <returns>A reference to this instance after the append operation has completed.</returns>
    public static StringBuilder AppendRepeated(this StringBuilder builder, Char value, UInt32 count) => builder.Append(value, (Int32)count);


    /// <summary>
    /// Appends the string, followed by the given number of spaces.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.AggressiveInlining)]
    public static StringBuilder AppendSpaced(this StringBuilder builder, String text, UInt32 spaces = 1) => builder.Append(text).AppendRepeated(' ', spaces);

    /// <summary>
    /// Call `ToString` to map each element in the container and append it sequentially to this `StringBuilder` instance.
    /// </summary>
    public static StringBuilder AppendJoined<T0>(this StringBuilder builder, String separator, IEnumerable<T0> items, Func<T0, String> selector = null)
    {
        if (builder == null || items == null) return builder;

        if (selector == null) selector = static item => item?.ToString();
        // An empty separator delegates with skipEmpty false, so null results append nothing but
        // are not otherwise filtered.
        if (String.IsNullOrEmpty(separator)) return builder.AppendJoinedWith<T0>(separator, items, selector, false);

        var appended = false;
        foreach (var item in items)
        {
            var value = selector(item);
            if (!String.IsNullOrEmpty(value))
            {
                builder.Append(value).Append(separator);
                appended = true;
            }
        }

        // The trailing separator is removed only if something was appended, leaving existing
        // builder content intact.
        if (appended)
            builder.Length -= separator.Length;
        return builder;
    }

    /// <summary>
    /// Appends the string if it is not `null` or empty and the condition is `true`.
    /// </summary>
    /// <param name="builder">The string builder.</param>
    /// <param name="condition">Determines whether the string is added.</param>
    /// <param name="text">The string to add.</param>
    [MethodImplAttribute(MethodImplOptions.AggressiveInlining)]
    public static StringBuilder AppendIfTrue(this StringBuilder builder, Boolean condition, String text)
    {
        if (builder != null && !String.IsNullOrEmpty(text) && condition)
            builder.Append(text);

        return builder;
    }

    /// <summary>
    /// Appends the string unless the builder already ends with it.
    /// </summary>
    /// <param name="builder">The string builder.</param>
    /// <param name="text">The string to add.</param>
    /// <param name="ignoreCase">Whether the end is compared without regard to case.</param>
    [MethodImplAttribute(MethodImplOptions.AggressiveInlining)]
    public static StringBuilder AppendUnique(this StringBuilder builder, String text, Boolean ignoreCase = false)
    {
        if (builder != null && !String.IsNullOrEmpty(text))
        {
            // A shorter builder cannot end with the text, so the suffix comparison is skipped.
            if (builder.Length < text.Length || !builder.EndsWithBuilder(text, ignoreCase))
                builder.Append(text);
        }
        return builder;
    }

    /// <summary>
    /// Adds each element in the container to the current `StringBuilder` object, separated by the given separator.
    /// </summary>
    public static StringBuilder AppendJoinedWith<T0>(this StringBuilder builder, String separator, IEnumerable<T0> items, Func<T0, String> selector, Boolean skipEmpty = false)
    {
        if (builder == null) return builder;

        if (separator.IsNullOrEmptyText())
        {
            foreach (var item in items)
                builder.Append(selector(item));
        }
        else
        {
            var appended = false;
            foreach (var item in items)
            {
                var value = selector(item);
                if (!skipEmpty || !String.IsNullOrEmpty(value))
                {
                    builder.Append(value).Append(separator);
                    appended = true;
                }
            }

            if (appended)
                builder.Length -= separator.Length;
        }

        return builder;
    }

    /// <summary>
    /// Reduces the length of the string buffer by the given number of characters, returning the buffer.
    /// </summary>
    public static StringBuilder RemoveTail(this StringBuilder builder, Int32 count)
    {
        if (builder == null || builder.Length == 0 || count <= 0) return builder;

        if (builder.Length > count)
            builder.Length -= count;
        else
            builder.Clear();

        return builder;
    }

    /// <summary>
    /// Removes the trailing line break characters from the StringBuilder object.
    /// </summary>
    public static StringBuilder TrimTrailingNewlines(this StringBuilder builder)
    {
        if (builder == null || builder.Length == 0) return builder;

        var index = builder.Length;
        // Walks back over '\r' and '\n'; index stops on the last other character, or -1 if all
        // were line breaks, which empties the builder.
        while (index-- > 0)
        {
            var current = builder[index];
            if (!(current == '\n' || current == '\r'))
                break;
        }

        if (index < builder.Length - 1)
            builder.Length = index + 1;

        return builder;
    }

    /// <summary>
    /// Checks whether the StringBuilder object ends with the given string.
    /// </summary>
    public static unsafe Boolean EndsWithBuilder(this StringBuilder builder, String suffix, Boolean ignoreCase = false)
    {
        if (builder == null || String.IsNullOrEmpty(suffix) || suffix.Length > builder.Length) return false;

        var length = suffix.Length;
        var lastBuilder = builder.Length - 1;
        var lastSuffix = length - 1;

        fixed (Char* chars = suffix)
        {
            if (!ignoreCase)
            {
                for (var offset = 0; offset < length; offset++)
                    if (builder[lastBuilder - offset] != chars[lastSuffix - offset]) return false;
            }
            else
            {
                // Case-insensitive matching lowers each char individually through
                // CharUtil.ToLowerChar.
                for (var offset = length - 1; offset >= 0; offset--)
                    if (CharUtil.ToLowerChar(builder[lastBuilder - offset]) != CharUtil.ToLowerChar(chars[lastSuffix - offset])) return false;
            }
        }

        return true;
    }
}
