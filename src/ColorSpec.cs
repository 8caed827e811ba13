/*
 * Holds a color description made of an optional Measurement, a NullablePair and an optional
 * BoxGlyph, each reachable through a plain settable property. Static factories build an instance
 * from any one part and leave the other parts at their defaults. FormatText joins the parts into
 * one string, and both ToString overloads route through it. Equality and hashing look only at
 * Primary and Secondary, so two specs that differ only in Tertiary compare equal.
 */
#pragma warning disable CS0660,CS0661,CS1587,CS1591,CS1712,IDE1006
using System;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;

public sealed class ColorSpec : IEquatable<ColorSpec>, IFormattableText, IFormattable
{
    private Measurement? primary;
    [JsonPropertyName("")]
    public Measurement? Primary
    {
        get=> this.primary;
        set=> this.primary = value;
    }

    public ColorSpec(Measurement? primary,
               NullablePair secondary = default,
               BoxGlyph? tertiary = default)
    { Primary = primary; Secondary = secondary; Tertiary = tertiary; }
    
    private NullablePair secondary;
    [JsonPropertyName("")]
    public NullablePair Secondary
    {
        get=> this.secondary;
        set=> this.secondary = value;
    }

    private BoxGlyph? tertiary;
    [JsonPropertyName("")]
    public BoxGlyph? Tertiary
    {
        get=> this.tertiary;
        set=> this.tertiary = value;
    }

    /// <summary>
    /// The pair is written first, as grouped hex bytes with a leading "#". A space and the
    /// primary's own text follow, or a fixed placeholder when Primary is null. Tertiary adds a
    /// space, its display name and a trailing marker only when it has a value.
    /// </summary>
    public string FormatText(Permissions permissions = default,
                             string? format = default,
                             IFormatProvider? provider = default)
    { var pair = Secondary; var hexFormat = ColorFormat2.HexByteGrouped with { Marker = "#" };
      return $"{pair.Format(hexFormat, permissions)} {Primary?.FormatText(permissions, format, provider) ?? "ᢌᣊፂ"}{(Tertiary.HasValue ? $" {EnumDisplay.GetDisplayName(Tertiary.Value, null)}ᠿ" : "")}"; }

    public override
    string ToString() => FormatText(Permissions.Read);

    /// <summary>
    /// Primary must be present on both sides or absent on both before its values are compared, so a
    /// null Primary never reaches Measurement.Equal.
    /// </summary>
    public bool Equals(ColorSpec? other) =>
        other is not null
     && Primary.HasValue == other.Primary.HasValue
     && (!Primary.HasValue || Measurement.Equal(Primary.Value, other.Primary!.Value))
     && NullablePair.Equal(Secondary, other.Secondary);

    public override
    int GetHashCode() => (Primary?.GetHashCode() ?? 0) ^ Secondary.GetHashCode();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorSpec FromPrimary(Measurement? value)
    => new(value);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorSpec FromEnumCode(FontStyle2 style)
    => new(Measurement.FromMode(style));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorSpec FromText(string text)
    => new(Measurement.FromString(text));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorSpec FromKeywordKind(Keyword.KeywordKind kind)
    => new(Measurement.FromWrapper(kind));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorSpec FromSecondary(NullablePair pair)
    => new(default, pair);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorSpec FromSecondaryKey(RgbaColor color)
    => new(default, new NullablePair(color, default));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorSpec FromTertiary(BoxGlyph glyph)
    => new(default, default, glyph);

    public static bool IsNotEqual(ColorSpec left, ColorSpec right)
    => !AreEqual(left, right);

    /// <summary>
    /// ColorSpec defines no == operator, so the first check is by reference: the same instance, or
    /// two nulls, gives true. A null left with a non-null right gives false through the
    /// null-conditional call.
    /// </summary>
    public static bool AreEqual(ColorSpec? left, ColorSpec? right)
    => left == right || left?.Equals(right) is true;

    public override
    bool Equals(object? obj) => Equals(obj as ColorSpec);

    string IFormattable.ToString(string? format, IFormatProvider? provider) => FormatText(default, format, provider);

}
