using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text.Json.Serialization;
using Color = System.Drawing.Color;

// ReSharper disable InconsistentNaming

/// <summary>
///     Represents an <i>HWB</i> color.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
public struct HwbColor : IHueConverter, IProvider2, ISplittable, IVector3Factory<HwbColor>, IDescribedValue,
    IVector3Tuple, IColorChannels<float>, IBounded2, ISpanSearcher<float>, ITuple, IEquatable<HwbColor>,
    IFactory2<RgbaColor, HwbColor>, IFactory<RgbaColor, HwbColor>,
    IFactory2<(float, float, float), HwbColor>, IFactory<(float, float, float), HwbColor>,
    IMinMaxValue<HwbColor>, INamedTuple<HwbColor, float>, IAddOps<HwbColor, float>, IParser<HwbColor, float>,
    IColorAdd<HwbColor, float>, IParsable<HwbColor>, ISpanParsable<HwbColor> {
    [FieldOffset(0)] private Vector3 _components;
    [FieldOffset(0)] private float _hue;
    [FieldOffset(4)] private float _whiteness;
    [FieldOffset(8)] private float _blackness;

    /// <summary>
    ///     Gets the description of the color space of this structure.
    /// </summary>
    public static ColorSet GetColorSpace() => ColorSpace;

    /// <summary>
    ///     Gets a color with all components set to 0.
    /// </summary>
    public static HwbColor Black() => new(Vector3.Zero);

    /// <summary>
    ///     Gets a color with all components set to 1.
    /// </summary>
    public static HwbColor White() => new(Vector3.One);

    /// <summary>
    ///     Gets a reference to the components of this color.
    /// </summary>
    [UnscopedRef]
    public ref Vector3 Components {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => ref _components;
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="HwbColor" /> structure.
    /// </summary>
    /// <param name="hue">The hue component value.</param>
    /// <param name="whiteness">The whiteness component value.</param>
    /// <param name="blackness">The blackness component value.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HwbColor(float hue, float whiteness, float blackness) : this() =>
        _components = new Vector3(hue, whiteness, blackness);

    /// <summary>
    ///     Initializes a new instance of the <see cref="HwbColor" /> structure.
    /// </summary>
    /// <param name="v">
    ///     A vector where the <see cref="Vector3.X" /> property corresponds to the
    ///     hue, the <see cref="Vector3.Y" /> to the whiteness and the
    ///     <see cref="Vector3.Z" /> to the blackness.
    /// </param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HwbColor(Vector3 v) : this() =>
        _components = v;

    /// <summary>
    ///     Sets the hue component value of this structure.
    /// </summary>
    public float Hue {
        set => _hue = value;
    }

    /// <summary>
    ///     Gets or sets the whiteness component value of this structure.
    /// </summary>
    [JsonPropertyName("")]
    public float Whiteness {
        get => _whiteness;
        set => _whiteness = value;
    }

    /// <summary>
    ///     Gets or sets the blackness component value of this structure.
    /// </summary>
    [JsonPropertyName("")]
    public float Blackness {
        get => _blackness;
        set => _blackness = value;
    }

    /// <inheritdoc />
    public override string ToString() {
        ref readonly ColorFormat2 format = ref ColorFormat2.Angle;
        return format.Format<HwbColor>(_hue, _whiteness, _blackness, null, null);
    }

    /// <summary>
    ///     Formats this color with the specified format.
    /// </summary>
    public string ToString(ColorFormat2 format, IFormatProvider provider = null) =>
        format.Format<HwbColor>(_hue, _whiteness, _blackness, provider, null);

    /// <summary>
    ///     Gets the converted representation of this color.
    /// </summary>
    public RgbColor Hsv {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get {
            ToRgb(_hue, _whiteness, _blackness, out float red, out float green, out float blue);
            return new RgbColor(red, green, blue);
        }
    }

    /// <summary>
    ///     Creates a color from the coordinates of the specified point.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static HwbColor FromVector<T>(T e) where T : struct, IPoint3D {
        FromRgbVector(new Vector3(e.X, e.Y, e.Z), out HwbColor hwb);
        return hwb;
    }

    /// <summary>
    ///     Converts red, green and blue bytes to hue, whiteness and blackness.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ConvertFromRgbBytes(byte red, byte green, byte blue, out float h, out float w, out float b) =>
        ConvertFromRgb(red * 0.003921569f, green * 0.003921569f, blue * 0.003921569f, out h, out w, out b);

    /// <summary>
    ///     Converts red, green and blue values to hue, whiteness and blackness.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ConvertFromRgb(float red, float green, float blue, out float h, out float w, out float b) {
        FromRgbVector(new Vector3(red, green, blue), out HwbColor e);
        HwbColor hwb = e;
        hwb.Deconstruct(out h, out w, out b);
    }

    /// <summary>
    ///     Converts a red, green and blue vector to an HWB color.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void FromRgbVector(Vector3 rgb, out HwbColor hwb) {
        Vector3Helpers.MinMax(rgb, out float x, out float y);
        hwb = Black();
        float sum = y - x;
        hwb.Whiteness = x;
        hwb.Blackness = 1f - y;
        hwb.Hue = y == x ? 0f : IHueConverter.ComputeHue(rgb, y, sum);
    }

    /// <summary>
    ///     Converts hue, whiteness and blackness to red, green and blue bytes.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ToRgbBytes(float h, float w, float b, out byte red, out byte green, out byte blue) {
        Vector3 raw = new();
        ToRgb(h, w, b, out raw.X, out raw.Y, out raw.Z);
        raw = Vector3.Clamp(raw, Vector3.Zero, Vector3.One);
        raw *= 255f;
        red = (byte)raw.X;
        green = (byte)raw.Y;
        blue = (byte)raw.Z;
    }

    /// <summary>
    ///     Converts hue, whiteness and blackness to red, green and blue values.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ToRgb(float h, float w, float b, out float x, out float y, out float z) {
        ToHsv(new Vector3(h, w, b), out RgbColor rgb);
        RgbColor color = rgb;
        color.GetFloats(out float r0, out float g0, out float b0);
        x = r0;
        y = g0;
        z = b0;
    }

    /// <summary>
    ///     Converts a hue, whiteness and blackness vector through its HSV form.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ToHsv(Vector3 hwb, out RgbColor rgb) {
        float b = 1f - hwb.Z;
        HsvColor.VectorToHwb(new Vector3(hwb.X, 1f - hwb.Y / b, b), out rgb);
    }

    /// <inheritdoc />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object obj) => obj is HwbColor q && Equals(q);

    /// <inheritdoc cref="IEquatable{T}.Equals(T)" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(HwbColor other) =>
        ((int)(_hue * ushort.MaxValue)).Equals((int)(other._hue * ushort.MaxValue)) &&
        ((int)(_whiteness * ushort.MaxValue)).Equals((int)(other._whiteness * ushort.MaxValue)) &&
        ((int)(_blackness * ushort.MaxValue)).Equals((int)(other._blackness * ushort.MaxValue));

    /// <inheritdoc cref="ValueType.GetHashCode" />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode() => ((int)(_hue * ushort.MaxValue) << 16 |
                                          (int)(_whiteness * ushort.MaxValue)) ^
                                         (int)(_blackness * ushort.MaxValue) << 8;

    /// <summary>
    ///     Determines whether two colors are equal.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(HwbColor left, HwbColor right) => left.Equals(right);

    /// <summary>
    ///     Determines whether two colors are not equal.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(HwbColor left, HwbColor right) => !left.Equals(right);

    /// <summary>
    ///     Returns the component-wise average of two colors.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static HwbColor Average(HwbColor left, HwbColor right) =>
        new(
            (left._hue + right._hue) * .5f,
            (left._whiteness + right._whiteness) * .5f,
            (left._blackness + right._blackness) * .5f
        );

    /// <summary>
    ///     Converts the specified color vector to an equivalent HWB color.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static HwbColor FromColorVector(RgbaColor color) {
        Vector3 hwb = new();
        ConvertFromRgb(color.RValue, color.GValue, color.BValue, out hwb.X, out hwb.Y, out hwb.Z);
        return new HwbColor(hwb);
    }

    /// <summary>
    ///     Converts the specified color to an equivalent HWB color.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static HwbColor FromHsv(RgbColor color) => FromVector<RgbColor>(color);

    /// <summary>
    ///     Converts the specified HWB color to a color vector with full opacity.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbaColor ToColorVector(HwbColor hwb) {
        Vector3 rgb = new();
        ToRgb(hwb._hue, hwb._whiteness, hwb._blackness, out rgb.X, out rgb.Y, out rgb.Z);
        return new RgbaColor(rgb, 1f);
    }

    /// <summary>
    ///     Converts the specified <see cref="Color" /> structure to an equivalent HWB color.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static HwbColor FromColor(Color rgb) {
        Vector3 hwb = new();
        ConvertFromRgbBytes(rgb.R, rgb.G, rgb.B, out hwb.X, out hwb.Y, out hwb.Z);
        return new HwbColor(hwb);
    }

    /// <summary>
    ///     Converts the specified HWB color to an equivalent opaque <see cref="Color" /> structure.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Color ToColor(HwbColor hwb) {
        ToRgbBytes(hwb._hue, hwb._whiteness, hwb._blackness, out byte red, out byte green, out byte blue);
        return Color.FromArgb(alpha: 255, red, green, blue);
    }

    /// <summary>
    ///     Deconstructs this color into its components.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Deconstruct(out float item1, out float item2, out float item3) {
        item1 = _hue;
        item2 = _whiteness;
        item3 = _blackness;
    }

    /// <summary>
    ///     Determines whether the converted form of a color equals the specified color.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(HwbColor left, RgbColor right) => RgbColor.IsEqual(left.Hsv, right);

    /// <summary>
    ///     Determines whether the converted form of a color differs from the specified color.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(HwbColor left, RgbColor right) => RgbColor.IsNotEqual(left.Hsv, right);

    /// <summary>
    ///     Creates a color from a tuple of hue, whiteness and blackness.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static HwbColor FromTuple((float, float, float) tuple) => new(tuple.Item1, tuple.Item2, tuple.Item3);

    /// <summary>
    ///     Returns the components of the specified color as a tuple.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static (float, float, float) ToTuple(HwbColor hwb) => (hwb._hue, hwb._whiteness, hwb._blackness);

    /// <summary>
    ///     Gets the components of this color as a span.
    /// </summary>
    [UnscopedRef]
    public Span<float> ComponentSpan {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => MemoryMarshal.CreateSpan(ref _hue, 3);
    }

    /// <summary>
    ///     Creates a color from the first three values of the specified span.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool TryFromSpan(ReadOnlySpan<float> source, out HwbColor result) {
        result = default;
        if (source.Length < 3) return false;
        source[..3].CopyTo(result.ComponentSpan);
        return true;
    }

    /// <summary>
    ///     Copies the components of this color to the specified span.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryCopyTo(Span<float> span, out int elementsWritten) {
        elementsWritten = 0;
        if (span.Length < 3) return false;
        ComponentSpan.CopyTo(span);
        elementsWritten = 3;
        return true;
    }

    /// <inheritdoc />
    public static HwbColor Parse(string s, IFormatProvider provider = null) =>
        ColorParser.TryParse<HwbColor, float>(s.AsSpan(), out HwbColor result, ",", provider, default, default, default, 0f)
            ? result
            : default;

    /// <inheritdoc />
    public static bool TryParse(string s, IFormatProvider provider, out HwbColor result) =>
        ColorParser.TryParse<HwbColor, float>(s.AsSpan(), out result, ",", provider, default, default, default, 0f);

    /// <inheritdoc />
    public static HwbColor Parse(ReadOnlySpan<char> s, IFormatProvider provider = null) =>
        ColorParser.TryParse<HwbColor, float>(s, out HwbColor result, ",", provider, default, default, default, 0f)
            ? result
            : default;

    /// <inheritdoc />
    public static bool TryParse(ReadOnlySpan<char> s, IFormatProvider provider, out HwbColor result) =>
        ColorParser.TryParse<HwbColor, float>(s, out result, ",", provider, default, default, default, 0f);

    private static readonly ColorSet ColorSpace = new ColorSet(
        Stage2.Hwb,
        IHueConverter.DegreeUnit,
        new CssLength(FeatureFlags.Whiteness, default(FloatPair<float>?), "%", 1f),
        new CssLength(FeatureFlags.Blackness, default(FloatPair<float>?), "%", 1f));

    #region Interface members under the names this version gives them
    static ColorSet IProvider2.Default => GetColorSpace();
    static HwbColor IMinMaxValue<HwbColor>.MinValue => Black();
    static HwbColor IMinMaxValue<HwbColor>.MaxValue => White();
    [UnscopedRef] ref Vector3 IVector3Tuple.Vector => ref Components;
    RgbColor IDescribedValue.Descriptor => Hsv;
    string IDescribedValue.Format(ColorFormat2 format, IFormatProvider provider) => ToString(format, provider);
    static void IVector3Factory<HwbColor>.ConvertToRgb(Vector3 vector, out RgbColor color) => ToHsv(vector, out color);
    static RgbaColor IFactory2<RgbaColor, HwbColor>.Create(HwbColor source) => ToColorVector(source);
    static (float, float, float) IFactory2<(float, float, float), HwbColor>.Create(HwbColor source) => ToTuple(source);
    static bool IParser<HwbColor, float>.TryFromSpan(ReadOnlySpan<float> text, out HwbColor result) => TryFromSpan(text, out result);
    bool ISpanSearcher<float>.TryCopyTo(Span<float> span, out int index) => TryCopyTo(span, out index);
    #endregion
}
