/*
 * Turns colour channel values, given as floats, into text. A ColorFormat2 value holds a channel
 * kind, a numeric format string, a separator kept in Prefix, a Marker, a Suffix and option flags.
 * Format(float) scales one value to the kind's range, applies the format string and, when Options
 * ask for them, adds the unit's prefix and suffix. Format<T> calls it through AppendChannel for
 * three channels and an optional alpha, taking each channel's unit from T.Default. Equality and
 * hashing use all six members, and ToString lists them between braces.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json.Serialization;

/// <summary>
/// Immutable: members are set only by the constructor or init accessors, so the presets below can
/// be shared as static readonly fields.
/// </summary>
public readonly struct ColorFormat2 : IEquatable<ColorFormat2>
{
    /// <summary>
    /// With the Byte kind a value is multiplied by 255 and truncated, so 0.5 gives 127, printed as
    /// "7F" here and "7f" by the lower-case preset.
    /// </summary>
    public static readonly ColorFormat2 HexByte = new(Channel2.Byte, "X2");
    public static readonly ColorFormat2 HexByteLower = new(Channel2.Byte, "x2");
    /// <summary>
    /// EnlosingText makes Format&lt;T&gt; write Marker once before all channels instead of before
    /// each one.
    /// </summary>
    public static readonly ColorFormat2 HexByteGrouped = new(Channel2.Byte, "X2", options: PermissionFlags.EnlosingText);

    /// <summary>
    /// The third argument fills Prefix, which Format&lt;T&gt; puts between channels, so (1, 0, 0.5)
    /// prints as "255, 0, 127".
    /// </summary>
    public static readonly ColorFormat2 DecimalList = new(Channel2.Byte, "D", ", ");
    public static readonly ColorFormat2 DecimalListGrouped = new(Channel2.Byte, "D", ", ", options: PermissionFlags.EnlosingText);

    /// <summary>
    /// TenBit scales by 1023, so 0.5 gives 511.5, which truncates to 511.
    /// </summary>
    public static readonly ColorFormat2 TenBitDecimal = new(Channel2.TenBit, "D", ", ");

    public static readonly ColorFormat2 Angle = new(Channel2.Single, Decoder2.Decode(""), ", ");

    public static readonly ColorFormat2 Percentage = new(Channel2.Percentage, Decoder2.Decode(""), ", ");

    /// <summary>
    /// A null FormatString makes Format fall back to its per-kind default. IncludeSuffix appends
    /// the unit suffix and then this Suffix, which is null here.
    /// </summary>
    public static readonly ColorFormat2 RangedWithSuffix = new(Channel2.Ranged, null, ", ", options: PermissionFlags.IncludeSuffix);

    /// <summary>
    /// Marker is always null after this constructor; only an init accessor can set it.
    /// </summary>
    public ColorFormat2(Channel2 kind = default, string? formatString = null, string? prefix = null, PermissionFlags options = default, string? suffix = null)
    {
        Marker = null;
        Kind = kind;
        FormatString = formatString;
        Prefix = prefix;
        Options = options;
        Suffix = suffix;
    }

    [JsonPropertyName("")]
    public Channel2 Kind { get; init; }

    [JsonPropertyName("")]
    public string? FormatString { get; init; }

    [JsonPropertyName("")]
    public string? Prefix { get; init; }

    [JsonPropertyName("")]
    public string? Marker { get; init; }

    [JsonPropertyName("")]
    public string? Suffix { get; init; }

    [JsonPropertyName("")]
    public PermissionFlags Options { get; init; }

    /// <summary>
    /// Picks a scale from Kind and truncates toward zero for the integer kinds, so 1.0 gives 255,
    /// 1023 or 65535. It then adds the unit's prefix and suffix when Options ask for them.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveOptimization)]
    public string Format(float value, CssLength? unit = null, IFormatProvider? provider = null)
    {
        string ch_value = Kind switch
        {
            Channel2.Percentage => (value * 100f).ToString(FormatString ?? Decoder2.Decode(""), provider),
            Channel2.Byte => ((int)(value * 255f)).ToString(FormatString ?? "X2", provider),
            Channel2.TenBit => ((int)(value * 1023f)).ToString(FormatString ?? "D", provider),
            Channel2.UInt16 => ((int)(value * 65535f)).ToString(FormatString ?? "X4", provider),
            Channel2.Ranged => (unit != null ? ChannelValue.Remap(value, unit.Magnitude) : value).ToString(FormatString ?? Decoder2.Decode(""), provider),
            _ => value.ToString(FormatString ?? Decoder2.Decode(""), provider)
        };

        // The head comes only from the unit, never from this struct's Prefix. With no unit it is
        // null and adds nothing.
        string? head = Options.HasFlag(PermissionFlags.IncludePrefix) ? unit?.Prefix : null;
        // If unit is null but IncludeSuffix is set, the null concatenates as empty, so this
        // struct's Suffix is appended on its own.
        string? tail = Options.HasFlag(PermissionFlags.IncludeSuffix) ? unit?.Suffix + Suffix : null;
        return head + ch_value + tail;
    }

    public static ColorFormat2 FromKind(Channel2 kind) => new(kind, null, null, default, null);

    public override string ToString()
    {
        var builder = new StringBuilder();
        builder.Append(Decoder2.Decode(""));
        builder.Append(Decoder2.Decode(""));
        // AppendMembers returns true, so a space always comes before the closing brace.
        if (AppendMembers(builder))
        {
            builder.Append(' ');
        }
        builder.Append('}');
        return builder.ToString();
    }

    private bool AppendMembers(StringBuilder builder)
    {
        builder.Append(Decoder2.Decode(""));
        builder.Append(Kind.ToString());
        builder.Append(Decoder2.Decode(""));
        builder.Append(FormatString);
        builder.Append(Decoder2.Decode(""));
        builder.Append(Prefix);
        builder.Append(Decoder2.Decode(""));
        builder.Append(Marker);
        builder.Append(Decoder2.Decode(""));
        builder.Append(Suffix);
        builder.Append(Decoder2.Decode(""));
        builder.Append(Options.ToString());
        return true;
    }

    public static bool NotEquals(ColorFormat2 left, ColorFormat2 right) => !AreEqual(left, right);

    public static bool AreEqual(ColorFormat2 left, ColorFormat2 right) => left.Equals(right);

    /// <summary>
    /// Combines every member that Equals compares, so equal values hash alike. The default comparer
    /// hashes a null string to 0.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = EqualityComparer<Channel2>.Default.GetHashCode(Kind);
        hash = hash * -1521134295 + EqualityComparer<string?>.Default.GetHashCode(FormatString);
        hash = hash * -1521134295 + EqualityComparer<string?>.Default.GetHashCode(Prefix);
        hash = hash * -1521134295 + EqualityComparer<string?>.Default.GetHashCode(Marker);
        hash = hash * -1521134295 + EqualityComparer<string?>.Default.GetHashCode(Suffix);
        hash = hash * -1521134295 + EqualityComparer<PermissionFlags>.Default.GetHashCode(Options);
        return hash;
    }

    public override bool Equals(object? obj) => obj is ColorFormat2 other && Equals(other);

    /// <summary>
    /// Strings compare by ordinal value with ==. Two nulls are equal, but null and empty are not.
    /// </summary>
    public bool Equals(ColorFormat2 other) =>
        Kind == other.Kind
        && FormatString == other.FormatString
        && Prefix == other.Prefix
        && Marker == other.Marker
        && Suffix == other.Suffix
        && Options == other.Options;

    /// <summary>
    /// Formats the three channels of a colour of the model T, each with its unit from T's
    /// <see cref="ColorSet"/>, joined by <see cref="Prefix"/>, with the alpha channel last when given.
    /// <see cref="Marker"/> goes once before the whole text when the options hold
    /// <see cref="PermissionFlags.EnlosingText"/>, else before each channel; with
    /// <see cref="PermissionFlags.Extended"/> the text is put in quotes.
    /// </summary>
    public string Format<T>(float first, float second, float third, IFormatProvider? provider = null, float? alpha = null) where T : IProvider2
    {
        // T.Default is a static member of IProvider2, so the channel units come from the type
        // argument and not from an instance.
        var set = T.Default;
        bool enclosing = Options.HasFlag(PermissionFlags.EnlosingText);
        var builder = new StringBuilder();
        if (enclosing) builder.Append(Marker);
        // The first channel gets separate = false, so no separator leads the text; the later
        // channels get Prefix before them.
        AppendChannel(builder, first, set.First, provider, enclosing, false);
        AppendChannel(builder, second, set.Second, provider, enclosing, true);
        AppendChannel(builder, third, set.Third, provider, enclosing, true);
        // Alpha has no unit, so Format applies no unit prefix, suffix or range remap to it, though
        // this Suffix still follows when IncludeSuffix is set.
        if (alpha.HasValue) AppendChannel(builder, alpha.Value, null, provider, enclosing, true);
        return Options.HasFlag(PermissionFlags.Extended) ? "\"" + builder + "\"" : builder.ToString();
    }

    public string FormatChannels<T>(float first, float second, float third, IFormatProvider? provider = null, float? alpha = null) where T : IProvider2
        => Format<T>(first, second, third, provider, alpha);

    /// <summary>
    /// Same as Format&lt;T&gt; with no alpha channel.
    /// </summary>
    public string FormatToString<T>(float first, float second, float third, IFormatProvider? provider = null) where T : IProvider2
        => Format<T>(first, second, third, provider, null);

    /// <summary>
    /// Writes the separator, then Marker unless it was already written once up front, then the
    /// formatted value.
    /// </summary>
    private void AppendChannel(StringBuilder builder, float value, CssLength? unit, IFormatProvider? provider, bool enclosing, bool separate)
    {
        if (separate) builder.Append(Prefix);
        if (!enclosing) builder.Append(Marker);
        builder.Append(Format(value, unit, provider));
    }
}
