using System;
using System.Globalization;
using System.Numerics;

/// <summary>
/// Reads a list of numbers such as "1, 0.5, 0" into a value that takes its components from a span
/// (<see cref="IParser{TSelf, TChar}"/>).
/// </summary>
public static class ColorParser
{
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
        return T.TryParse(values.AsSpan(0, n), out result);
    }

    public static bool mcq<T, TScalar>(ReadOnlySpan<char> text, out T result, string separator, IFormatProvider? provider,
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
