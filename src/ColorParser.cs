using System.Globalization;
using System.Numerics;
using System;
using System.Collections.Generic;

/// <summary>Parses values made of delimited numeric components, such as "1,2" or "(0.5, 0.25, 1)".</summary>
public static class ColorParser
{
    /// <summary>
    /// Splits <paramref name="text"/> at <paramref name="separator"/> after taking off an optional
    /// <paramref name="prefix"/> and <paramref name="suffix"/>, parses each component (an empty component
    /// takes <paramref name="fallback"/>) and builds the value from the components.
    /// </summary>
    public static bool TryParse<TSelf, T>(ReadOnlySpan<char> text, out TSelf result, ReadOnlySpan<char> separator, IFormatProvider? provider = null,
        ReadOnlySpan<char> prefix = default, ReadOnlySpan<char> suffix = default, ReadOnlySpan<char> trimChars = default, T fallback = default)
        where TSelf : IParser<TSelf, T>
        where T : ISpanParsable<T>
    {
        result = default;
        text = trimChars.IsEmpty ? text.Trim() : text.Trim(trimChars);
        if (!prefix.IsEmpty && text.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            text = text.Slice(prefix.Length).TrimStart();
        if (!suffix.IsEmpty && text.EndsWith(suffix, StringComparison.OrdinalIgnoreCase))
            text = text.Slice(0, text.Length - suffix.Length).TrimEnd();
        if (text.IsEmpty || separator.IsEmpty)
            return false;

        var values = new List<T>();
        while (true)
        {
            int end = text.IndexOf(separator);
            ReadOnlySpan<char> part = (end < 0 ? text : text.Slice(0, end)).Trim();
            if (part.IsEmpty)
                values.Add(fallback);
            else if (T.TryParse(part, provider, out T value))
                values.Add(value);
            else
                return false;
            if (end < 0)
                break;
            text = text.Slice(end + separator.Length);
        }

        return TSelf.TryFromSpan(values.ToArray(), out result);
    }

    /// <summary>
    /// Reads a value and an optional second value after <paramref name="separator"/>, such as "12.5;3";
    /// without the separator the second value is <paramref name="missingSecond"/> or its default.
    /// </summary>
    public static bool TryParse<T1, T2>(ReadOnlySpan<char> text, char separator, out T1 first, out T2 second, IFormatProvider? provider = null, T2? missingSecond = null)
        where T1 : struct, ISpanParsable<T1>
        where T2 : struct, ISpanParsable<T2>
    {
        second = missingSecond ?? default;
        text = text.Trim();
        int split = text.IndexOf(separator);
        if (!T1.TryParse((split < 0 ? text : text.Slice(0, split)).Trim(), provider, out first))
            return false;
        return split < 0 || T2.TryParse(text.Slice(split + 1).Trim(), provider, out second);
    }

    /// <summary>Reads what <see cref="TryParse{T1, T2}"/> reads; throws <see cref="FormatException"/> on bad text.</summary>
    public static (T1, T2) Parse<T1, T2>(ReadOnlySpan<char> text, char separator, IFormatProvider? provider = null, T2? missingSecond = null)
        where T1 : struct, ISpanParsable<T1>
        where T2 : struct, ISpanParsable<T2>
    {
        if (!TryParse(text, separator, out T1 first, out T2 second, provider, missingSecond))
            throw new FormatException();
        return (first, second);
    }

    const int MaxComponents = 16;

    /// <summary>
    /// Parses <paramref name="text"/>: an optional <paramref name="prefix"/> and <paramref name="suffix"/>
    /// (for example "rgb(" and ")") are removed, the rest is split at <paramref name="separator"/>, each
    /// part is trimmed of white space and of the characters in <paramref name="trim"/> and read as a
    /// number; an empty part gives <paramref name="empty"/>.
    /// </summary>
    public static bool TryParse<T, TScalar>(ReadOnlySpan<char> text, out T result, string separator, IFormatProvider? provider,
        ReadOnlySpan<char> prefix = default, ReadOnlySpan<char> suffix = default, ReadOnlySpan<char> trim = default, TScalar empty = default)
        where T : IParser<T, TScalar>
        where TScalar : struct, INumber<TScalar>
        => TryParse(text, MaxComponents, out result, separator, provider, prefix, suffix, trim, empty);

    /// <summary>As <see cref="TryParse{T, TScalar}(ReadOnlySpan{char}, out T, string, IFormatProvider?, ReadOnlySpan{char}, ReadOnlySpan{char}, ReadOnlySpan{char}, TScalar)"/>, reading at most <paramref name="count"/> numbers.</summary>
    public static bool TryParse<T, TScalar>(ReadOnlySpan<char> text, int count, out T result, string separator, IFormatProvider? provider,
        ReadOnlySpan<char> prefix = default, ReadOnlySpan<char> suffix = default, ReadOnlySpan<char> trim = default, TScalar empty = default)
        where T : IParser<T, TScalar>
        where TScalar : struct, INumber<TScalar>
    {
        result = default!;
        text = text.Trim();
        if (!prefix.IsEmpty && text.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            text = text[prefix.Length..];
        if (!suffix.IsEmpty && text.EndsWith(suffix, StringComparison.OrdinalIgnoreCase))
            text = text[..^suffix.Length];
        if (text.IsEmpty || string.IsNullOrEmpty(separator))
            return false;

        var values = new TScalar[MaxComponents];
        int n = 0;
        while (n < Math.Min(count, MaxComponents))
        {
            int at = text.IndexOf(separator.AsSpan());
            var part = (at < 0 ? text : text[..at]).Trim();
            if (!trim.IsEmpty)
                part = part.Trim(trim).Trim();
            if (part.IsEmpty)
                values[n] = empty;
            else if (!TScalar.TryParse(part, NumberStyles.Float | NumberStyles.AllowThousands, provider ?? CultureInfo.InvariantCulture, out values[n]))
                return false;
            n++;
            if (at < 0)
                break;
            text = text[(at + separator.Length)..];
        }
        return T.TryFromSpan(values.AsSpan(0, n), out result);
    }

    public static bool TryParseDelimited<T, TScalar>(ReadOnlySpan<char> text, out T result, string separator, IFormatProvider? provider,
        ReadOnlySpan<char> prefix = default, ReadOnlySpan<char> suffix = default, ReadOnlySpan<char> trim = default, TScalar empty = default)
        where T : IParser<T, TScalar>
        where TScalar : struct, INumber<TScalar>
        => TryParse(text, out result, separator, provider, prefix, suffix, trim, empty);

    public static bool TryParseComponents<T, TScalar>(ReadOnlySpan<char> text, out T result, string separator, IFormatProvider? provider,
        ReadOnlySpan<char> prefix = default, ReadOnlySpan<char> suffix = default, ReadOnlySpan<char> trim = default, TScalar empty = default)
        where T : IParser<T, TScalar>
        where TScalar : struct, INumber<TScalar>
        => TryParse(text, out result, separator, provider, prefix, suffix, trim, empty);
}
