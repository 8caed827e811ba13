/*
 * Provides string-splitting helpers and small value containers: an encoding wrapper, two-item
 * pairs, an optional value, a two-way tagged union and a list that stores zero or one item inline.
 * Most splitting methods handle empty input first, then find a separator or bounds and return
 * slices. Segment inputs give StringSegment results, and string inputs give plain strings.
 * TextEncoding falls back to UTF-8 when it wraps nothing, and its static constructor registers the
 * code-pages provider before any name or code-page lookup runs through it. SmallList moves between
 * an inline single item and a backing List as items are added and removed, and Compact keeps that
 * split consistent after removals.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The splitters return pairs or arrays instead of throwing on empty input, and where a separator
/// is missing a flag or a fixed rule decides which side keeps the text.
/// </summary>
public static class StringSplitHelpers
{
    /// <summary>
    /// Cuts text into the part before index and the part from index on, clamping index to the text.
    /// For "hello", index 2 gives ("he", "llo"), index 0 or below gives ("", "hello") and index 5
    /// or more gives ("hello", ""). Null or empty text gives two empty strings.
    /// </summary>
    public static (string valueLower, string valueUpper) SplitAtIndex(string text, int index)
    {
        if (string.IsNullOrEmpty(text))
        {
            return ("", "");
        }
        if (index <= 0)
        {
            return ("", text);
        }
        if (index < text.Length)
        {
            return (text.Substring(0, index), text.Substring(index));
        }
        return (text, "");
    }
    /// <summary>
    /// Splits at the first occurrence of separator within the part of self chosen by range, which
    /// CharUtil.TryGetRange resolves into start, stop and length; if it fails, both parts are
    /// empty. Neither part includes the separator. When the separator is empty or not found, the
    /// whole ranged slice goes first, or second when keepFirst is false.
    /// </summary>
    public static (StringSegment, StringSegment) SplitFirstSpan(StringSegment self, System.ReadOnlySpan<char> separator, System.StringComparison comparison = System.StringComparison.Ordinal, bool keepFirst = true, IntegerRange<int> range = default)
    {
        int start, stop, length;
        if (!CharUtil.TryGetRange(ref range, self, out start, out stop, out length))
        {
            return (StringSegment.Empty, StringSegment.Empty);
        }
        // AssignOut stores the search result in index and also returns it, so the test and the
        // capture happen in one expression; the search covers length characters from start.
        if (!separator.IsEmpty && CoreHelpers.AssignOut<int>(self.IndexOfSpan(separator, start, length, comparison), out var index) >= 0)
        {
            // The left part ends at index - 1 and the right part starts after the separator and
            // runs to stop, both with inclusive ends. A separator at start gives an empty left
            // part, and one that reaches past stop gives an empty right part.
            return ((index == start) ? StringSegment.Empty : self.SliceClamped(start, index - 1, ChannelKind.Inclusive), ((index + separator.Length > stop) ? StringSegment.Empty : self.SliceClamped(index + separator.Length, stop, ChannelKind.Inclusive)));
        }
        if (!keepFirst)
        {
            return (StringSegment.Empty, self.SliceByRange(range, ChannelKind.Inclusive, true));
        }
        return (self.SliceByRange(range, ChannelKind.Inclusive, true), StringSegment.Empty);
    }
    /// <summary>
    /// Same split over the whole segment, with a string separator and no range. For "key=value" and
    /// "=", index is 3, giving "key" and "value"; "=value" gives an empty first part and "key=" an
    /// empty second part.
    /// </summary>
    public static (StringSegment, StringSegment) SplitFirstString(StringSegment self, string? separator, System.StringComparison comparison = System.StringComparison.Ordinal, bool keepFirst = true)
    {
        if (self.IsEmpty)
        {
            return (StringSegment.Empty, StringSegment.Empty);
        }
        int index;
        if (!string.IsNullOrEmpty(separator) && CoreHelpers.AssignOut<int>(self.IndexOfSpan(separator, 0, self.Length, comparison), out index) >= 0)
        {
            // Slice with ChannelKind.Length takes index characters from 0, and the right part is
            // left empty when the separator ends the segment, as 3 + 1 >= 4 does for "key=".
            return ((index == 0) ? StringSegment.Empty : self.Slice(0, index, ChannelKind.Length), (index + separator.Length >= self.Length) ? StringSegment.Empty : self.SliceFrom(index + separator.Length));
        }
        if (!keepFirst)
        {
            return (StringSegment.Empty, self);
        }
        return (self, StringSegment.Empty);
    }
    /// <summary>
    /// Splits around the last occurrence of separator by scanning from the end, so "a.b.c" with '.'
    /// gives ("a.b", "c") and "abc." gives ("abc", ""). Without a match the text goes first, or
    /// second when missingGoesAfter is set.
    /// </summary>
    public static (string valueLower, string valueUpper) SplitLastChar(string text, char separator, bool ignoreCase = false, bool missingGoesAfter = false)
    {
        if (string.IsNullOrEmpty(text))
        {
            return ("", "");
        }
        // With ignoreCase, both the separator and each scanned character are lowered through
        // CharUtil.ToLowerUsingCulture before comparing, so the match follows that helper's rules.
        char target = ignoreCase ? CharUtil.ToLowerUsingCulture(separator) : separator;
        for (int i = text.Length - 1; i >= 0; i--)
        {
            char current = ignoreCase ? CharUtil.ToLowerUsingCulture(text[i]) : text[i];
            if (current == target)
            {
                return (text.Substring(0, i), i + 1 < text.Length ? text.Substring(i + 1) : "");
            }
        }
        if (!missingGoesAfter)
        {
            return (text, "");
        }
        return ("", text);
    }
    /// <summary>
    /// Splits on each entry of StringHelpers.NewLines. Null or empty text gives an empty array,
    /// whereas string.Split on an empty string would give one empty entry.
    /// </summary>
    public static string[] SplitByDefaultSeparators(string text, System.StringSplitOptions options = System.StringSplitOptions.None)
    {
        if (!string.IsNullOrEmpty(text))
        {
            return text.Split(StringHelpers.NewLines, options);
        }
        return System.Array.Empty<string>();
    }
    /// <summary>
    /// Splits on a single delimiter. A delimiter that CharUtil.IsSupplementary reports cannot be
    /// passed as one char, so it is turned into text and the string overload of Split is used.
    /// </summary>
    public static string[] SplitByDelimiter(string text, LineBreakChar delimiter, System.StringSplitOptions options = System.StringSplitOptions.None)
    {
        if (string.IsNullOrEmpty(text))
        {
            return System.Array.Empty<string>();
        }
        if (!CharUtil.IsSupplementary(delimiter))
        {
            return text.Split(ArrayHelpers.Single<char>(CharUtil.ToChar(delimiter)), options);
        }
        return text.Split(ArrayHelpers.Single<string>(CharUtil.ToText(delimiter)), options);
    }
    /// <summary>
    /// Splits a segment at each occurrence of separator and returns pieces taken from it. The
    /// Ordinal case uses the span split enumerator from MemoryExtensions; any other comparison
    /// walks the segment with IndexOf under that comparison.
    /// </summary>
    public static System.Collections.Generic.IReadOnlyList<StringSegment> SplitToSegments(StringSegment self, System.ReadOnlySpan<char> separator, System.StringComparison comparison = System.StringComparison.Ordinal, System.StringSplitOptions options = System.StringSplitOptions.None)
    {
        // An empty segment yields one empty entry only when options is exactly None; any other
        // options value, not just RemoveEmptyEntries, yields no entries.
        if (self.IsEmpty)
        {
            if (options != System.StringSplitOptions.None)
            {
                return System.Array.Empty<StringSegment>();
            }
            return new SingleItemList<StringSegment>(StringSegment.Empty);
        }
        // An empty separator cannot split, so the whole segment is the only entry.
        if (separator.IsEmpty)
        {
            return new SingleItemList<StringSegment>(self);
        }
        List<StringSegment> list = new List<StringSegment>();
        bool removeEmpty = (options & System.StringSplitOptions.RemoveEmptyEntries) != 0;
        if (comparison == System.StringComparison.Ordinal)
        {
            // Each Current is a Range over the span, and GetOffsetAndLength turns it into an
            // offset and length against self.Length so the piece can be taken from self. For
            // "a,,b" with "," this yields "a", "", "b", and with RemoveEmptyEntries it yields "a",
            // "b".
            System.MemoryExtensions.SpanSplitEnumerator<char> enumerator = self.AsSpan().Split(separator);
            while (enumerator.MoveNext())
            {
                var (offset, length) = enumerator.Current.GetOffsetAndLength(self.Length);
                if (!removeEmpty || length >= 1)
                {
                    StringSegment item = self.Take(offset, length);
                    list.Add(item);
                }
            }
        }
        else
        {
            int start = 0;
            int separatorLength = separator.Length;
            while (true)
            {
                // The search runs on the remainder from start, so the found index is relative and
                // start is added back below.
                int index = self.SliceFrom(start).AsSpan().IndexOf(separator, comparison);
                if (index <= -1)
                {
                    break;
                }
                index += start;
                // A gap between start and the match is a non-empty piece. A match right at start
                // means two adjacent separators, or one at the beginning, and it adds an empty
                // piece only when options is exactly None.
                if (index > start)
                {
                    list.Add(self.SliceClamped(start, index - 1, ChannelKind.Inclusive));
                }
                else if (options == System.StringSplitOptions.None && index == start)
                {
                    list.Add(StringSegment.Empty);
                }
                // Skipping the whole separator length moves start past the match, so the next
                // search cannot find the same occurrence again.
                start = index + separatorLength;
            }
            // The remainder after the last match is appended without the empty check, so a
            // trailing separator leaves an empty final entry on this path.
            list.Add(self.SliceFrom(start));
        }
        return list;
    }
    /// <summary>
    /// Collects the text between startToken and endToken pairs within the range resolved by
    /// CoreHelpers.TryGetRange, scanning from start to stop inclusive. Pairs do not nest: while a
    /// pair is open, further startTokens do not open a new one, and an endToken with no open pair
    /// is ignored. A maximumSplits below 1 or an unresolvable range gives an empty array.
    /// </summary>
    public static StringSegment[] ExtractDelimitedSegments(string text, char startToken, char endToken, BufferState options = BufferState.None, IntegerRange<int> range = default, int maximumSplits = int.MaxValue)
    {
        int start, stop;
        if (maximumSplits < 1 || !CoreHelpers.TryGetRange<int>(ref range, text, out start, out stop, out _))
        {
            return System.Array.Empty<StringSegment>();
        }
        List<StringSegment> list = new List<StringSegment>();
        System.ReadOnlySpan<char> buffer = text.AsSpan();
        int tokenIndex = -1;
        for (int i = start; i <= stop; i++)
        {
            char current = buffer[i];
            // Only the first startToken after a close opens a pair, and its position is recorded
            // for the length below.
            if (current == startToken && tokenIndex < 0)
            {
                tokenIndex = i;
                continue;
            }
            if (current != endToken || tokenIndex <= -1)
            {
                continue;
            }
            bool includeTokens = (options & BufferState.IncludeTokens) == BufferState.IncludeTokens;
            // With tokens, the length spans both delimiters; without them, it covers only the text
            // between. For "a[bc]d" with '[' and ']', tokenIndex is 1 and i is 4, giving "bc" at
            // offset 2 with length 2, or "[bc]" at offset 1 with length 4.
            int length = ((!includeTokens) ? (i - (tokenIndex + 1)) : (i - tokenIndex + 1));
            // An empty pair such as "[]" has inner length 0 and is kept only when IncludeTokens or
            // AllowZeroLength is set.
            if (includeTokens || length > 0 || (options & BufferState.AllowZeroLength) == BufferState.AllowZeroLength)
            {
                list.Add(new StringSegment(text, includeTokens ? tokenIndex : (tokenIndex + 1), (uint)length));
            }
            // Resetting closes the pair so the next startToken can open a new one; a pair still
            // open when the scan ends produces nothing.
            tokenIndex = -1;
        }
        return list.ToArray();
    }
}
/// <summary>
/// Wraps a System.Text.Encoding so that an unset value behaves as UTF-8 and equality compares the
/// wrapped encodings.
/// </summary>
public struct TextEncoding : System.IEquatable<TextEncoding>, System.IEquatable<System.Text.Encoding>
{
    /// <summary>
    /// UTF-8 without a byte-order mark; it is also the fallback returned by Encoding when nothing
    /// is wrapped.
    /// </summary>
    public static readonly System.Text.UTF8Encoding Utf8Encoding;
    public static readonly System.Text.ASCIIEncoding AsciiEncoding;
    public static readonly TextEncoding Utf8Default;
    public static readonly TextEncoding AsciiDefault;
    /// <summary>
    /// Null in default(TextEncoding); read it through Encoding, which substitutes UTF-8.
    /// </summary>
    readonly System.Text.Encoding encoding;
    /// <summary>
    /// Registering CodePagesEncodingProvider lets Encoding.GetEncoding return code-page encodings
    /// beyond the built-in set, and the int and string constructors rely on that. The static
    /// constructor runs before them. Any exception from the registration is discarded, which leaves
    /// only the built-in encodings.
    /// </summary>
    static TextEncoding()
    {
        Utf8Encoding = new System.Text.UTF8Encoding(encoderShouldEmitUTF8Identifier: false);
        AsciiEncoding = new System.Text.ASCIIEncoding();
        Utf8Default = new TextEncoding(Utf8Encoding);
        AsciiDefault = new TextEncoding(AsciiEncoding);
        try
        {
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
        }
        catch
        {
        }
    }
    public TextEncoding(System.Text.Encoding encoding)
    {
        this.encoding = encoding;
    }
    /// <summary>
    /// Encoding.GetEncoding throws for a code page it does not know, so an unknown value fails here
    /// rather than on later use; the name constructor below behaves the same way.
    /// </summary>
    public TextEncoding(int codePage)
    {
        encoding = System.Text.Encoding.GetEncoding(codePage);
    }
    public TextEncoding(string name)
    {
        encoding = System.Text.Encoding.GetEncoding(name);
    }
    public System.Text.Encoding Encoding
    {
        get
        {
            // The fallback covers default(TextEncoding) and a null passed to the Encoding
            // constructor.
            return encoding ?? Utf8Encoding;
        }
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public override string ToString()
    {
        return Encoding.ToString() ?? "";
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object? obj)
    {
        // A TextEncoding argument compares wrapped encodings. Anything else goes to the wrapped
        // encoding's Equals, so a plain Encoding equal to the wrapped one also counts as equal.
        return obj is TextEncoding other ? Equals(other) : Encoding.Equals(obj);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode()
    {
        // Hashes the effective encoding to match Equals, so a default instance hashes like the
        // UTF-8 fallback.
        return Encoding.GetHashCode();
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public bool Equals(System.Text.Encoding other)
    {
        return Encoding.Equals(other);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public bool Equals(TextEncoding other)
    {
        return Encoding.Equals(other.Encoding);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static TextEncoding FromName(string name)
    {
        return new TextEncoding(name);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static TextEncoding FromCodePage(int codePage)
    {
        return new TextEncoding(codePage);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static TextEncoding FromEncoding(System.Text.Encoding encoding)
    {
        return new TextEncoding(encoding);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static System.Text.Encoding ToEncoding(TextEncoding value)
    {
        return value.Encoding;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static bool AreEqual(TextEncoding left, TextEncoding right)
    {
        return left.Equals(right);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static bool AreNotEqual(TextEncoding left, TextEncoding right)
    {
        return !left.Equals(right);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static bool IsEqualTo(TextEncoding left, System.Text.Encoding right)
    {
        return left.Equals(right);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static bool IsNotEqualTo(TextEncoding left, System.Text.Encoding right)
    {
        return !left.Equals(right);
    }
}
/// <summary>
/// A pair of one type whose tuple views are default interface members built on First and Second:
/// Item1 is First and Item2 is Second.
/// </summary>
public interface IPair<T0> : IUniformPair<T0>, IValuePair<T0, T0>, System.Runtime.CompilerServices.ITuple, IBoundsPair<T0, T0>, IColorChannels<T0>, IBounded2, ISpanSearcher<T0>, IStructuralTuple<T0>
{
    T0? Second { get; }
    T0? First { get; }
    T0? IValuePair<T0, T0>.Item1 => First;
    T0? IValuePair<T0, T0>.Item2 => Second;
    /// <summary>
    /// Positional access for ITuple: 0 is First, 1 is Second, and any other index returns null
    /// instead of throwing.
    /// </summary>
    object? System.Runtime.CompilerServices.ITuple.this[int index]
    {
        get
        {
            return index switch
            {
                1 => Second,
                0 => First,
                _ => null,
            };
        }
    }
}
/// <summary>
/// A class pair whose values are set by the constructor and afterwards only through the protected
/// setters, so only derived types can change them.
/// </summary>
public class MutablePair<T0> : IPair<T0>, IUniformPair<T0>, IValuePair<T0, T0>, System.Runtime.CompilerServices.ITuple, IBoundsPair<T0, T0>, IColorChannels<T0>, IBounded2, ISpanSearcher<T0>, IStructuralTuple<T0>, IValueHolder<T0>
{
    T0? second;
    T0? first;
    /// <summary>
    /// second defaults to default(T0) when it is omitted.
    /// </summary>
    public MutablePair(T0? first, T0? second = default(T0))
    {
        First2 = first;
        Second2 = second;
    }
    T0? IPair<T0>.First => First2;
    T0? IPair<T0>.Second => Second2;
    public T0? Second2
    {
        get
        {
            return second;
        }
        protected set
        {
            second = value;
        }
    }
    public T0? First2
    {
        get
        {
            return first;
        }
        protected set
        {
            first = value;
        }
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public bool TryCopyTo(System.Span<T0> destination, out int written)
    {
        written = 0;
        if (destination.Length >= 2)
        {
            T0? val = Second2;
            if (val != null)
            {
                T0? val2 = First2;
                if (val2 != null)
                {
                    destination[0] = val;
                    destination[1] = val2;
                    written = 2;
                    return true;
                }
            }
        }
        return false;
    }
}
/// <summary>
/// Immutable struct counterpart of MutablePair, with value equality over both items.
/// </summary>
public struct ValuePair<T0> : IPair<T0>, IUniformPair<T0>, IValuePair<T0, T0>, System.Runtime.CompilerServices.ITuple, IBoundsPair<T0, T0>, IColorChannels<T0>, IBounded2, ISpanSearcher<T0>, IStructuralTuple<T0>, IValueHolder<T0>, System.IEquatable<ValuePair<T0>>
{
    readonly T0? second;
    readonly T0? first;
    public ValuePair(T0? first, T0? second = default(T0))
    {
        this.first = first;
        this.second = second;
    }
    T0? IPair<T0>.First => First3;
    T0? IPair<T0>.Second => Second3;
    public T0? Second3
    {
        get
        {
            return second;
        }
    }
    public T0? First3
    {
        get
        {
            return first;
        }
    }
    /// <summary>
    /// Another view of First3; it also appears in ToString.
    /// </summary>
    public T0? FirstValue
    {
        get
        {
            return First3;
        }
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public void Deconstruct(out T0? second, out T0? first)
    {
        second = Second3;
        first = First3;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public bool TryCopyTo(System.Span<T0> destination, out int written)
    {
        written = 0;
        if (destination.Length >= 2)
        {
            T0? val = Second3;
            if (val != null)
            {
                T0? val2 = First3;
                if (val2 != null)
                {
                    destination[0] = val;
                    destination[1] = val2;
                    written = 2;
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Builds "{ " plus the members plus " }"; for new ValuePair&lt;int&gt;(1, 2) this is "{ 2, 1,
    /// 1 }", listing Second3, First3 and FirstValue.
    /// </summary>
    public override string ToString()
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        stringBuilder.Append("{");
        stringBuilder.Append(' ');
        // AppendMembers always returns true, so the space before the closing brace is always
        // added.
        if (AppendMembers(stringBuilder))
        {
            stringBuilder.Append(' ');
        }
        stringBuilder.Append('}');
        return stringBuilder.ToString();
    }
    bool AppendMembers(System.Text.StringBuilder builder)
    {
        builder.Append("");
        builder.Append(Second3);
        builder.Append(", ");
        builder.Append(First3);
        builder.Append(", ");
        builder.Append(FirstValue);
        return true;
    }
    public static bool AreNotEqual(ValuePair<T0> left, ValuePair<T0> right)
    {
        return !AreEqual(left, right);
    }
    public static bool AreEqual(ValuePair<T0> left, ValuePair<T0> right)
    {
        return left.Equals(right);
    }
    public override int GetHashCode()
    {
        // Multiplies the second item's hash and adds the first item's, so swapping the items
        // usually changes the hash. The default comparer hashes null items without throwing.
        return EqualityComparer<T0>.Default.GetHashCode(second!) * -1521134295 + EqualityComparer<T0>.Default.GetHashCode(first!);
    }
    public override bool Equals(object? obj)
    {
        // Anything that is not a boxed ValuePair of the same T0, including null, is unequal.
        if (!(obj is ValuePair<T0>))
        {
            return false;
        }
        return Equals((ValuePair<T0>)obj);
    }
    public bool Equals(ValuePair<T0> other)
    {
        // Both items use the default comparer, and the second is compared first.
        if (EqualityComparer<T0>.Default.Equals(second, other.second))
        {
            return EqualityComparer<T0>.Default.Equals(first, other.first);
        }
        return false;
    }
}
/// <summary>
/// An optional value. hasValue is set only by the constructor, so GetEmpty, the IDefaultProvider
/// Default and default(MaybeValue) are all empty, while new MaybeValue&lt;T0&gt;(null) counts as
/// present even though Value is null.
/// </summary>
public struct MaybeValue<T0> : Checkable, IValueHolder<T0>, IDefaultProvider<MaybeValue<T0>>
{
    /// <summary>
    /// Never assigned, so it stays the default, empty instance.
    /// </summary>
    static readonly MaybeValue<T0> empty;
    readonly T0? value;
    readonly bool hasValue;
    [System.Runtime.CompilerServices.SpecialName]
    public static MaybeValue<T0> GetEmpty()
    {
        return MaybeValue<T0>.empty;
    }
    static MaybeValue<T0> IDefaultProvider<MaybeValue<T0>>.Default => empty;
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public MaybeValue(T0? value)
    {
        this.value = value;
        hasValue = true;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public bool TryGetValue(out T0? value)
    {
        value = Value;
        return HasValue;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public bool TryGet(out T0? value)
    {
        value = Value;
        if (HasValue)
        {
            return value != null;
        }
        return true;
    }
    public T0? Value
    {
        get
        {
            return value;
        }
    }
    public bool HasValue
    {
        get
        {
            return hasValue;
        }
    }
    public bool IsEmpty
    {
        get
        {
            return !HasValue;
        }
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static T0? ToValue(MaybeValue<T0> maybe)
    {
        return maybe.Value;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static MaybeValue<T0> FromValue(T0 value)
    {
        return new MaybeValue<T0>(value);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static bool IsPresent(MaybeValue<T0> maybe)
    {
        return maybe.HasValue;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object? obj)
    {
        // Equal only when the other is a MaybeValue of the same T0 with the same HasValue. Two
        // empty instances are equal, and present values are compared with T0's Equals.
        if (obj is MaybeValue<T0>)
        {
            MaybeValue<T0> other = (MaybeValue<T0>)obj;
            if (other.HasValue == HasValue)
            {
                if (HasValue)
                {
                    T0? val = other.Value;
                    if (val != null)
                    {
                        T0? val2 = Value;
                        if (val2 != null)
                        {
                            return val.Equals(val2);
                        }
                    }
                    return false;
                }
                return true;
            }
        }
        return false;
    }
    public override int GetHashCode()
    {
        // Combines both fields, the same ones Equals looks at.
        return HashCode.Combine(Value, HasValue);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static bool AreEqual(MaybeValue<T0> left, MaybeValue<T0> right)
    {
        return left.Equals(right);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static bool AreNotEqual(MaybeValue<T0> left, MaybeValue<T0> right)
    {
        return !left.Equals(right);
    }
}
/// <summary>
/// Holds one of two typed values, with side recording which: 0 for left and 1 for right. The
/// constructor is private, so values come from Left, Right or default, and default(Either) reads as
/// a left side holding default(T0).
/// </summary>
public struct Either<T0, T1> : IValueHolder<object?>, System.IEquatable<Either<T0, T1>>
{
    /// <summary>
    /// The side that is not held keeps its default.
    /// </summary>
    internal readonly T0? left;
    internal readonly T1? right;
    readonly byte side;
    Either(byte side, T0? left = default(T0), T1? right = default(T1))
    {
        this.side = side;
        this.left = left;
        this.right = right;
    }
    public static Either<T0, T1> Left(T0 value)
    {
        return new Either<T0, T1>(0, value);
    }
    public static Either<T0, T1> Right(T1 value)
    {
        return new Either<T0, T1>(1, default(T0), value);
    }
    /// <summary>
    /// GetLeft and GetRight return the raw fields without checking side, so asking for the side
    /// that is not held gives its default.
    /// </summary>
    public static T0? GetLeft(Either<T0, T1> either)
    {
        return either.left;
    }
    public static T1? GetRight(Either<T0, T1> either)
    {
        return either.right;
    }
    public static bool AreEqual(Either<T0, T1> first, Either<T0, T1> second)
    {
        return first.Equals(second);
    }
    public static bool AreNotEqual(Either<T0, T1> first, Either<T0, T1> second)
    {
        return !first.Equals(second);
    }
    /// <summary>
    /// Calls the handler for the held side. When that handler is null, the call returns otherwise
    /// and never passes the value to the other handler.
    /// </summary>
    public TResult Match<TResult>(System.Func<T0?, TResult>? onLeft, System.Func<T1?, TResult>? onRight, TResult otherwise)
    {
        if (side == 0 && onLeft != null)
        {
            return onLeft(left);
        }
        if (side == 1 && onRight != null)
        {
            return onRight(right);
        }
        return otherwise;
    }
    /// <summary>
    /// Hands out both fields and the side tag; the caller must read the field the tag marks.
    /// </summary>
    public System.ValueTuple<T0?, T1?> ToTuple(out byte slot)
    {
        slot = side;
        return (left, right);
    }
    /// <summary>Gives the held value when it is a <typeparamref name="T"/>.</summary>
    public bool TryGet<T>(out T value)
    {
        // The held value is boxed as object and tested with is T, so a held null never matches and
        // the method returns false. T may also be a base type or interface of the held type.
        object? held = side == 0 ? left : side == 1 ? right : null;
        if (held is T typed)
        {
            value = typed;
            return true;
        }
        value = default(T)!;
        return false;
    }
    /// <summary>The held value when it is a <typeparamref name="T"/>; otherwise the default, or an exception when <paramref name="throwIfMissing"/>.</summary>
    public T? GetValueOrDefault<T>(bool throwIfMissing)
    {
        return TryGet<T>(out var value) ? value : throwIfMissing ? throw new System.InvalidOperationException() : default(T);
    }
    public bool Equals(Either<T0, T1> other)
    {
        // Different sides are never equal, even when both values are defaults; on the same side,
        // only that side's value is compared.
        bool equal = side == other.side;
        if (equal)
        {
            switch (side)
            {
                case 0:
                    equal = EqualityComparer<T0>.Default.Equals(left, other.left);
                    break;
                case 1:
                    equal = EqualityComparer<T1>.Default.Equals(right, other.right);
                    break;
                default:
                    equal = false;
                    break;
            }
        }
        return equal;
    }
    public override bool Equals(object? obj)
    {
        if (obj is Either<T0, T1>)
        {
            Either<T0, T1> other = (Either<T0, T1>)obj;
            return Equals(other);
        }
        return false;
    }
    public override int GetHashCode()
    {
        int num;
        switch (side)
        {
            case 0:
                {
                    num = ((left == null) ? 0 : EqualityComparer<T0>.Default.GetHashCode(left));
                    break;
                }
            case 1:
                {
                    num = ((right == null) ? 0 : EqualityComparer<T1>.Default.GetHashCode(right));
                    break;
                }
            default:
                {
                    num = 0;
                    break;
                }
        }
        // Mixes the side into the hash: a left and a right whose value hashes to 5 give 5 * 397 ^
        // 0 = 1985 and 1985 ^ 1 = 1984.
        return num * 397 ^ side;
    }
    /// <summary>
    /// Returns the held value's ToString, or an empty string when that value is null or its
    /// ToString returns null.
    /// </summary>
    public override string ToString()
    {
        string? text;
        switch (side)
        {
            case 0:
                {
                    object? leftValue = left;
                    text = ((leftValue == null) ? null : leftValue.ToString());
                    break;
                }
            case 1:
                {
                    object? rightValue = right;
                    text = ((rightValue == null) ? null : rightValue.ToString());
                    break;
                }
            default:
                text = "";
                break;
        }
        return text ?? "";
    }
}
/// <summary>
/// A list struct that keeps up to one item inline and creates a List&lt;T0&gt; only for more. It
/// has three states: empty (list null, count 0), single (list null, count 1, item in single) and
/// list mode (list set, count 0 and ignored). Because it is a struct, copies share the backing list
/// once one exists but not the inline item.
/// </summary>
public struct SmallList<T0> : System.Collections.Generic.IList<T0>, System.Collections.Generic.ICollection<T0>, System.Collections.Generic.IEnumerable<T0>, System.Collections.IEnumerable, IListView<T0>, System.Collections.Generic.IReadOnlyList<T0>, System.Collections.Generic.IReadOnlyCollection<T0>, IIndexedCollection<T0>, Checkable, System.Collections.IStructuralEquatable
{
    T0? single;
    int count;
    System.Collections.Generic.List<T0>? list;
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public SmallList()
    {
        single = default(T0);
        count = 0;
        list = null;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public SmallList(T0? item)
    {
        single = item;
        count = 1;
        list = null;
    }
    /// <summary>
    /// Adopts the given list as the backing store without copying or compacting it, so a list of
    /// zero or one items stays in list mode until a removal compacts it; null gives an empty
    /// SmallList.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    SmallList(System.Collections.Generic.List<T0>? items)
    {
        list = items;
        single = default(T0);
        count = 0;
    }
    /// <summary>
    /// Picks the state from the array length: empty for null or an empty array, inline for one
    /// item, and a list built from the items for more.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public SmallList(T0[]? items)
    {
        if (items == null || items.Length == 0)
        {
            list = null;
            count = 0;
            single = default(T0);
        }
        else if (items.Length > 1)
        {
            list = SpanUtilities.ToList<T0>((System.ReadOnlySpan<T0>)items);
            count = 0;
            single = default(T0);
        }
        else
        {
            list = null;
            count = 1;
            single = items[0];
        }
    }
    public T0? this[int index]
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        get
        {
            // In list mode the list does the bounds check; otherwise only index 0 of a single item
            // is valid.
            if (list != null)
            {
                return list[index];
            }
            if (index != 0 || count <= 0)
            {
                throw new System.ArgumentOutOfRangeException();
            }
            return single;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        set
        {
            // Replaces the value at an existing position only; it never grows the list.
            if (list != null)
            {
                list[index] = value!;
                return;
            }
            if (index != 0 || count <= 0)
            {
                throw new System.ArgumentOutOfRangeException();
            }
            single = value;
        }
    }
    public bool IsReadOnly => false;
    public int Count
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        get
        {
            // The list's count wins when a list exists, since count is 0 in list mode.
            int? num = list?.Count;
            if (num == null)
            {
                return count;
            }
            return num.Value;
        }
    }
    public bool IsEmpty => Count == 0;
    /// <summary>
    /// The first item goes inline. The second moves both items into a new list, the inline item
    /// first, and clears the inline slot so list mode holds no stale item.
    /// </summary>
    public void Add(T0? item)
    {
        if (list == null)
        {
            if (count == 0)
            {
                single = item;
                count++;
                return;
            }
            list = new System.Collections.Generic.List<T0> { single!, item! };
            count = 0;
            single = default(T0);
        }
        else
        {
            list.Add(item!);
        }
    }
    public void Clear()
    {
        // The backing list is emptied before it is dropped, so a list handed in through FromList
        // is emptied as well.
        count = 0;
        single = default(T0);
        if (list != null)
        {
            list.Clear();
            list = null;
        }
    }
    public bool Contains(T0 item)
    {
        if (list != null)
        {
            return list.Contains(item);
        }
        if (count > 0)
        {
            return EqualityComparer<T0>.Default.Equals(single, item);
        }
        return false;
    }
    /// <summary>
    /// In single mode only array[arrayIndex] is written; in the empty state nothing is.
    /// </summary>
    public void CopyTo(T0[] array, int arrayIndex)
    {
        if (list == null)
        {
            if (count > 0)
            {
                array[arrayIndex] = single!;
            }
        }
        else
        {
            list.CopyTo(array, arrayIndex);
        }
    }
    public int IndexOf(T0 item)
    {
        if (list == null)
        {
            if (count > 0 && EqualityComparer<T0>.Default.Equals(single, item))
            {
                return 0;
            }
            return -1;
        }
        return list.IndexOf(item);
    }
    /// <summary>
    /// Without a list, index 0 either fills the empty slot or puts the new item before the inline
    /// one, and index 1 on a single item appends; any other index throws. With a list, List.Insert
    /// applies its own bounds.
    /// </summary>
    public void Insert(int index, T0? item)
    {
        if (list == null)
        {
            if (index == 0)
            {
                if (count == 0)
                {
                    single = item;
                    count++;
                }
                else
                {
                    list = new System.Collections.Generic.List<T0> { item!, single! };
                    count = 0;
                    single = default(T0);
                }
                return;
            }
            if (index == 1 && count == 1)
            {
                list = new System.Collections.Generic.List<T0> { single!, item! };
                count = 0;
                single = default(T0);
                return;
            }
            throw new System.ArgumentOutOfRangeException();
        }
        list.Insert(index, item!);
    }
    public bool Remove(T0 item)
    {
        if (list == null)
        {
            if (count > 0)
            {
                bool removed = EqualityComparer<T0>.Default.Equals(single, item);
                if (removed)
                {
                    count = 0;
                    single = default(T0);
                }
                return removed;
            }
            return false;
        }
        // Compacting after the removal returns a one-item list to single mode and an emptied list
        // to the empty state.
        bool result = list.Remove(item);
        Compact();
        return result;
    }
    public void RemoveAt(int index)
    {
        if (list != null)
        {
            list.RemoveAt(index);
            Compact();
        }
        else if (count > 0 && index == 0)
        {
            count = 0;
            single = default(T0);
        }
        else
        {
            throw new System.ArgumentOutOfRangeException();
        }
    }
    /// <summary>
    /// Restores list mode to two or more items after a removal: a list left with one item moves it
    /// inline, and an empty list is dropped.
    /// </summary>
    void Compact()
    {
        if (list != null)
        {
            if (list.Count == 0)
            {
                count = 0;
                single = default(T0);
                list = null;
            }
            else if (list.Count == 1)
            {
                count = 1;
                single = list[0];
                list = null;
            }
        }
    }
    /// <summary>
    /// Enumerates the backing list, the inline item through SingleItemEnumerable, or the shared
    /// empty enumerator, depending on the state.
    /// </summary>
    public System.Collections.Generic.IEnumerator<T0> GetEnumerator()
    {
        if (list != null)
        {
            return list.GetEnumerator();
        }
        if (count > 0)
        {
            return (System.Collections.Generic.IEnumerator<T0>)new SingleItemEnumerable<T0>(single!);
        }
        return EmptyEnumerator<T0>.Instance;
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static SmallList<T0> Of(T0? item)
    {
        return new SmallList<T0>(item);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static SmallList<T0> FromList(System.Collections.Generic.List<T0> items)
    {
        return new SmallList<T0>(items);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static SmallList<T0> FromArray(T0[] items)
    {
        return new SmallList<T0>(items);
    }
    /// <summary>
    /// Uses the default comparer for T0, the same one GetHashCode uses.
    /// </summary>
    public override bool Equals(object? obj)
    {
        return Equals(obj, EqualityComparer<T0>.Default);
    }
    public override int GetHashCode()
    {
        return GetHashCode(EqualityComparer<T0>.Default);
    }
    /// <summary>
    /// Only another SmallList of the same T0 can be equal; the element comparison is delegated to
    /// CompareHelper.SequenceEquals with both backing lists and both inline slots.
    /// </summary>
    public bool Equals(object? other, System.Collections.IEqualityComparer? comparer)
    {
        if (other is SmallList<T0>)
        {
            SmallList<T0> otherList = (SmallList<T0>)other;
            return CompareHelper.SequenceEquals<SmallList<T0>, T0>(this, otherList, list, otherList.list, ref single, ref otherList.single, comparer);
        }
        return false;
    }
    public int GetHashCode(System.Collections.IEqualityComparer? comparer)
    {
        // Combines the count, the hash of the inline slot (0 when it holds null) and a sequence
        // hash of the backing list. The inline slot uses the given comparer directly. The list
        // items use it only when it also implements IEqualityComparer<T0>, and otherwise use the
        // default comparer.
        int itemCount = Count;
        int hashCode = ((single == null) ? 0 : ((comparer == null) ? EqualityComparer<T0>.Default.GetHashCode(single!) : comparer.GetHashCode(single!)));
        System.Collections.Generic.List<T0>? items = list;
        System.Collections.Generic.IEqualityComparer<T0> itemComparer = comparer as System.Collections.Generic.IEqualityComparer<T0> ?? EqualityComparer<T0>.Default;
        return System.HashCode.Combine(itemCount, hashCode, CoreHelpers.GetSequenceHashCode<T0>(items, itemComparer, 0));
    }
    /// <summary>
    /// Both comparisons use the default comparer for T0.
    /// </summary>
    public static bool AreEqual(SmallList<T0> left, SmallList<T0> right)
    {
        return left.Equals(right, EqualityComparer<T0>.Default);
    }
    public static bool AreNotEqual(SmallList<T0> left, SmallList<T0> right)
    {
        return !left.Equals(right, EqualityComparer<T0>.Default);
    }
}
