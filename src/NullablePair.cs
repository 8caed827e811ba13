/*
 * Holds two optional RgbaColor values and exposes them as a tuple, an item pair and a two-element
 * span through its interface implementations. WriteTo writes "(first;second)" with an absent side
 * left empty, and TryParse accepts that layout, turning each empty side back into null. Format
 * builds display text instead, with a placeholder for a missing first colour and options taken
 * from the permission flags. Equality treats an absent side as equal only to another absent side
 * and compares present colours with RgbaColor.AreEqual.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json.Serialization;

public struct NullablePair : ITextValue<NullablePair>, IParsable<NullablePair>, IStringBuilderVisitor, IUniformPair<RgbaColor?>, IValuePair<RgbaColor?, RgbaColor?>, ITuple, IBoundsPair<RgbaColor?, RgbaColor?>, IColorChannels<RgbaColor?>, IBounded2, ISpanSearcher<RgbaColor?>, INamedTuple<NullablePair, RgbaColor?>, IAddOps<NullablePair, RgbaColor?>, IParser<NullablePair, RgbaColor?>, IEquatable<NullablePair>, Checkable, IItemPair<NullablePair, RgbaColor?, RgbaColor?>, IFactory2<(RgbaColor?, RgbaColor?), NullablePair>, IFactory<(RgbaColor?, RgbaColor?), NullablePair>, IColorAdd<NullablePair, RgbaColor?>, ISpanParsable<NullablePair>
{
    private RgbaColor? first;
    private RgbaColor? second;

    public NullablePair(RgbaColor? first, RgbaColor? second = default)
    {
        First = first;
        Second = second;
    }

    [JsonIgnore]
    public RgbaColor? First
    {
        get => first;
        set => first = value;
    }

    [JsonIgnore]
    public RgbaColor? Second
    {
        get => second;
        set => second = value;
    }

    /// <summary>
    /// True only when both sides are null; a present colour counts even if it is transparent.
    /// </summary>
    public bool IsEmpty => !First.HasValue && !Second.HasValue;

    RgbaColor? IValuePair<RgbaColor?, RgbaColor?>.Item1 => First;

    RgbaColor? IItemPair<NullablePair, RgbaColor?, RgbaColor?>.SerializableItem1 => First;

    RgbaColor? IValuePair<RgbaColor?, RgbaColor?>.Item2 => Second;

    RgbaColor? IItemPair<NullablePair, RgbaColor?, RgbaColor?>.SerializableItem2 => Second;

    /// <summary>
    /// Absent sides box to null, and indexes other than 0 and 1 also give null instead of throwing.
    /// </summary>
    object ITuple.this[int index] => index switch
    {
        0 => First,
        1 => Second,
        _ => null
    };

    int ITuple.Length => 2;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(NullablePair other)
    {
        // Presence is checked before each .Value read, so .Value is read only when both sides hold
        // a colour; for example (red, null) against (red, blue) passes the first checks and fails
        // at the second presence check.
        if (First.HasValue != other.First.HasValue)
            return false;
        if (First.HasValue && !RgbaColor.AreEqual(First.Value, other.First.Value))
            return false;
        if (Second.HasValue != other.Second.HasValue)
            return false;
        return !Second.HasValue || RgbaColor.AreEqual(Second.Value, other.Second.Value);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode()
        => (First.HasValue ? First.GetValueOrDefault().GetHashCode() : 0) ^ (Second.HasValue ? Second.GetValueOrDefault().GetHashCode() : 0);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static NullablePair FromTuple((RgbaColor?, RgbaColor?) value)
        => new NullablePair(value.Item1, value.Item2);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static (RgbaColor?, RgbaColor?) ToTuple(NullablePair value)
        => (value.First, value.Second);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static NullablePair FromValue(RgbaColor value)
        => new NullablePair(value, default);

    public string Format(ColorFormat2 format, Permissions permissions = default, IFormatProvider provider = null)
    {
        var effective = format;
        // With Abbreviated set, a copy of format gets PermissionFlags.Abbreviated added to its
        // options; the format passed in is left as it was.
        if ((permissions & Permissions.Abbreviated) != 0)
            effective = format with { Options = format.Options | PermissionFlags.Abbreviated };

        string infix = null;
        string suffix = null;
        if ((permissions & Permissions.Enclosed) != 0)
        {
            infix = Decoder2.Decode("");
            suffix = Decoder2.Decode("");
        }

        // A null First is replaced by placeholder text from TextHelpers.FormatText rather than
        // being left out.
        var firstText = First?.Format(effective, provider) ?? TextHelpers.FormatText(Decoder2.Decode(""), FileSignature.AngleBrackets);

        // A second colour is written, after its separator, only when present and not transparent,
        // so (red, transparent) formats like (red, null).
        var secondText = Second.HasValue && !Second.Value.IsTransparent
            ? string.Concat(Decoder2.Decode(""), Second.Value.Format(effective, provider))
            : "";

        // The infix goes between the two colours and the suffix at the end; nothing is placed
        // before the first colour, and null parts count as empty in string.Concat.
        return string.Concat(firstText, infix, secondText, suffix);
    }

    public override string ToString()
    {
        return $"({First}, {Second})";
    }

    static NullablePair IItemPair<NullablePair, RgbaColor?, RgbaColor?>.Create(RgbaColor? first, RgbaColor? second)
        => new NullablePair(first, second);

    static (RgbaColor?, RgbaColor?) IFactory2<(RgbaColor?, RgbaColor?), NullablePair>.Create(NullablePair value)
        => ToTuple(value);

    /// <summary>Reads the text <see cref="WriteTo"/> writes: "(first;second)", where an empty part has no colour.</summary>
    public static bool TryParse(ReadOnlySpan<char> s, IFormatProvider provider, out NullablePair result)
    {
        result = default;
        s = s.Trim();
        // Needs the two parentheses at the ends; "()" passes this check but has no ';' and fails
        // below, while "(;)" gives a pair with both sides null.
        if (s.Length < 2 || s[0] != '(' || s[^1] != ')')
            return false;
        s = s[1..^1];
        int split = s.IndexOf(';');
        if (split < 0)
            return false;
        ReadOnlySpan<char> firstText = s[..split].Trim(), secondText = s[(split + 1)..].Trim();
        RgbaColor first = default, second = default;
        // && binds tighter than ||, so each side is parsed only when non-empty, and a non-empty
        // side that RgbaColor.TryParseSpan rejects fails the whole parse.
        if (!firstText.IsEmpty && !RgbaColor.TryParseSpan(firstText, provider, out first)
            || !secondText.IsEmpty && !RgbaColor.TryParseSpan(secondText, provider, out second))
            return false;
        result = new NullablePair(firstText.IsEmpty ? null : first, secondText.IsEmpty ? null : second);
        return true;
    }

    public static bool TryParse(string s, IFormatProvider provider, out NullablePair result)
        => TryParse(s.AsSpan(), provider, out result);

    /// <summary>
    /// Returns default, a pair with both sides null, when the text can't be read, so bad input and
    /// "(;)" give the same result.
    /// </summary>
    public static NullablePair Parse(ReadOnlySpan<char> s, IFormatProvider provider)
        => TryParse(s, provider, out NullablePair result) ? result : default;

    public static NullablePair Parse(string s, IFormatProvider provider)
        => Parse(s.AsSpan(), provider);

    public bool WriteTo(StringBuilder c)
    {
        // Always writes the parentheses and ';' and returns true, so an empty pair becomes "(;)".
        c.Append('(');

        var valX = First;
        if (valX != null)
            valX.Value.WriteTo(c);
        c.Append(";");

        var valY = Second;
        if (valY != null)
            valY.Value.WriteTo(c);

        c.Append(')');

        return true;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool TryFromSpan(ReadOnlySpan<RgbaColor?> values, out NullablePair result)
    {
        result = default;
        // Needs at least two items; only the first two are read and any more are ignored.
        if (values.Length < 2)
            return false;
        result = new NullablePair(values[0], values[1]);
        return true;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryCopyTo(Span<RgbaColor?> destination, out int written)
    {
        written = 0;
        if (destination.Length < 2)
            return false;
        destination[0] = First;
        destination[1] = Second;
        written = 2;
        return true;
    }

    public static bool NotEqual(NullablePair left, NullablePair right)
        => !Equal(left, right);

    public static bool Equal(NullablePair left, NullablePair right)
        => left.Equals(right);

    public override bool Equals(object obj)
        => obj is NullablePair other && Equals(other);
}
