/*
 * Holds a colour as hue, saturation and lightness floats and converts it to and from RGB floats,
 * RGB bytes, RgbaColor, System.Drawing.Color and tuples. FromRgbVector is the single RGB-to-HSL
 * path and HslToRgbVector is the single HSL-to-RGB path. The byte, tuple, RgbaColor and Color
 * helpers all wrap one of these two. A Vector3 and three float fields occupy the same bytes, which
 * the constructors, ComponentsRef and ComponentSpan depend on. Equality and hashing compare
 * channels scaled by 65535 and truncated, and parsing hands comma-separated text to ColorParser.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text.Json.Serialization;

/// <summary>
/// As in HsiColor, _components covers _hue, _saturation and _lightness at offsets 0, 4 and 8, so
/// every view reads the same storage.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
public struct HslColor :
    IHueConverter,
    IProvider2,
    ISplittable,
    IHueRange,
    IVector3Factory<HslColor>,
    IDescribedValue,
    IVector3Tuple,
    IColorChannels<float>,
    IBounded2,
    ISpanSearcher<float>,
    ITuple,
    IEquatable<HslColor>,
    IFactory2<RgbaColor, HslColor>,
    IFactory<RgbaColor, HslColor>,
    IFactory2<ValueTuple<float, float, float>, HslColor>,
    IFactory<ValueTuple<float, float, float>, HslColor>,
    IMinMaxValue<HslColor>,
    INamedTuple<HslColor, float>,
    IAddOps<HslColor, float>,
    IParser<HslColor, float>,
    IColorAdd<HslColor, float>,
    IParsable<HslColor>,
    ISpanParsable<HslColor>
{
    /// <summary>
    /// X, Y and Z of this vector are the hue, saturation and lightness fields.
    /// </summary>
    [FieldOffset(0)]
    private Vector3 _components;
    [FieldOffset(0)]
    private float _hue;
    [FieldOffset(4)]
    private float _saturation;
    [FieldOffset(8)]
    private float _lightness;

    /// <summary>
    /// Shared metadata, also returned through IProvider2.Default.
    /// </summary>
    public static ColorSet ColorSpace => _description;

    public static HslColor Black => new(Vector3.Zero);

    /// <summary>
    /// All three channels are set to 1.
    /// </summary>
    public static HslColor White => new(Vector3.One);

    /// <summary>
    /// The returned reference points into this instance and is valid only while that instance
    /// exists.
    /// </summary>
    [UnscopedRef]
    public ref Vector3 ComponentsRef
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => ref _components;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HslColor(float hue, float saturation, float lightness)
    {
        // SkipInit marks each aliased float as assigned for the compiler, and the Vector3 write on
        // the next line fills their bytes.
        Unsafe.SkipInit(out _hue);
        Unsafe.SkipInit(out _saturation);
        Unsafe.SkipInit(out _lightness);
        _components = new Vector3(hue, saturation, lightness);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HslColor(Vector3 components)
    {
        Unsafe.SkipInit(out _hue);
        Unsafe.SkipInit(out _saturation);
        Unsafe.SkipInit(out _lightness);
        _components = components;
    }

    /// <summary>
    /// These properties read and write the overlapping fields directly, and no range is enforced on
    /// any channel.
    /// </summary>
    [JsonPropertyName("h")]
    public float Hue
    {
        get => _hue;
        set => _hue = value;
    }
    [JsonPropertyName("s")]
    public float Saturation
    {
        get => _saturation;
        set => _saturation = value;
    }
    [JsonPropertyName("v")]
    public float Lightness
    {
        get => _lightness;
        set => _lightness = value;
    }

    /// <inheritdoc />
    public override string ToString() =>
        ColorFormat2.Angle.Format<HslColor>(_hue, _saturation, _lightness, null, default(float?));

    /// <summary>
    /// Formatting is handled by the given ColorFormat2, with no alpha value passed. ToString() uses
    /// ColorFormat2.Angle.
    /// </summary>
    public string ToString(ColorFormat2 format, IFormatProvider? formatProvider = null) =>
        format.Format<HslColor>(_hue, _saturation, _lightness, formatProvider, default(float?));

    /// <summary>
    /// Recomputed through HslToRgb on each read.
    /// </summary>
    public RgbColor Rgb
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            HslToRgb(_hue, _saturation, _lightness, out var r, out var g, out var b);
            return new RgbColor(r, g, b);
        }
    }

    #region Converters
    /// <summary>
    /// X, Y and Z of the input are read as red, green and blue.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static HslColor FromComponents<T>(T value) where T : struct, IPoint3D
    {
        FromRgbVector(new Vector3(value.X, value.Y, value.Z), out var hsl);
        return hsl;
    }

    /// <summary>
    /// Конвертировать 0,1,2 байты в три значения с плавающими точками (от 0 до 1)
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void FromRgbBytes(byte r, byte g, byte b, out float outH, out float outS, out float outL) =>
        RgbToHsl(r * 0.003921569f, g * 0.003921569f, b * 0.003921569f, out outH, out outS, out outL);
    /// <summary>
    /// Конвертировать три значения с плавающими точками в другие три значения с плавающими точками
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void RgbToHsl(float r, float g, float b, out float outH, out float outS, out float outL)
    {
        // Reuses FromRgbVector and deconstructs its result, so the formula lives in one place.
        FromRgbVector(new Vector3(r, g, b), out var o);
        o.Deconstruct(out outH, out outS, out outL);
    }

    /// <summary>
    /// Конвертировать <see cref="Vector3"/> в <see cref="HslColor"/>
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void FromRgbVector(Vector3 vec, out HslColor hsl)
    {
        // The grey test, the lightness and the saturation all depend only on the extreme channels.
        Vector3Helpers.MinMax(vec, out var min, out var max);

        // Black as the starting value leaves hue and saturation at 0 for greys.
        hsl = Black;

        // Lightness is the midpoint of the extremes: (0.8, 0.6, 0.6) gives 0.7.
        hsl.Lightness = (max + min) * 0.5f;

        // saturation
        if (min != max)
        {
            var delta = max - min;
            // The divisor depends on which half the lightness falls in. For (0.8, 0.6, 0.6),
            // lightness 0.7 exceeds 0.5, so saturation is 0.2 / (2 - 1.4) ≈ 0.333. For (1, 0.5,
            // 0), lightness is exactly 0.5, so the second form applies and saturation is 1 / 1 =
            // 1.
            hsl.Saturation = hsl.Lightness > 0.5f ?
                        (delta / (2f - max - min)) :
                        (delta / (max + min));
            // Hue is computed by the same IHueConverter helper that HsiColor uses.
            hsl.Hue = IHueConverter.ComputeHue(vec, max, delta);
        }
    }

    /// <summary>
    /// Конвертировать значения в 0,1,2 байты
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ToRgbBytes(float h, float s, float l, out byte outR, out byte outG, out byte outB)
    {
        // HslToRgb writes directly into the fields of this vector.
        var clamped = default(Vector3);
        HslToRgb(h, s, l, out clamped.X, out clamped.Y, out clamped.Z);

        // Clamping to 0..1 keeps the scaled values within byte range before the truncating casts.
        clamped = Vector3.Clamp(clamped, Vector3.Zero, Vector3.One);
        clamped *= 255f;

        outR = (byte)clamped.X;
        outG = (byte)clamped.Y;
        outB = (byte)clamped.Z;
    }
    /// <summary>
    /// Конвертировать значения в три значения с плавающими точками
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void HslToRgb(float h, float s, float l, out float outR, out float outG, out float outB)
    {
        // Packs the floats for HslToRgbVector and unpacks the result with GetFloats.
        HslToRgbVector(new Vector3(h, s, l), out var o);
        o.GetFloats(out outR, out outG, out outB);
    }

    /// <summary>
    /// Конвертировать значения <see cref="Vector3"/> в <see cref="RgbColor"/>
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void HslToRgbVector(Vector3 vec, out RgbColor rgb)
    {
        // Starts as a grey with every channel equal to the lightness. This is also the result
        // whenever saturation is zero or negative.
        rgb = new RgbColor(vec.Z, vec.Z, vec.Z);

        // saturation
        if (vec.Y > 0.0f)
        {
            // t1 aliases rgb as a Vector3, so HueToRgb below writes the channels straight into the
            // output. This depends on RgbColor sharing the layout of Vector3.
            ref var t1 = ref Unsafe.As<RgbColor, Vector3>(ref rgb);

            // delta is |2L - 1|, which is 0 at lightness 0.5 and 1 at lightness 0 or 1.
            var delta = vec.Z < 0.5f ?
                        1f - 2f * vec.Z :
                        2f * vec.Z - 1f;
            // Chroma shrinks toward the lightness extremes. Lightness 0.75 with saturation 0.5
            // gives delta 0.5 and chroma 0.25.
            var chroma = vec.Y * (1f - delta);

            // Lowest channel, placed so the chroma straddles the lightness: 0.75 - 0.125 = 0.625
            // in that example.
            var min = vec.Z - chroma / 2f;

            // The hue is scaled by six to form the sector argument. Unlike the HSI conversion, the
            // result is not passed through Saturate here.
            IHueConverter.HueToRgb(vec.X * 6f, chroma, min, out t1);
        }
    }
    #endregion

    #region VectorOperations
    /// <inheritdoc />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object? other) =>
        other is HslColor value &&
        Equals(value);
    /// <inheritdoc />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(HslColor right)
    {
        // Channels are compared as integers after multiplying by 65535 and truncating, so tiny
        // float differences within one step compare equal. For example, 0.25 gives 16383 on both
        // sides.
        const float scale =
            0xFFFF;
        return
        ((int)(_hue * scale)).Equals((int)(right._hue * scale)) &&
        ((int)(_saturation * scale)).Equals((int)(right._saturation * scale)) &&
        ((int)(_lightness * scale)).Equals((int)(right._lightness * scale));
    }

    /// <inheritdoc />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode()
    {
        // Built from the same truncated integers as Equals, which keeps hashes consistent with
        // equality.
        const float scale = 0xffff;
        return (((int)(_hue * scale) << 16) |
                ((int)(_saturation * scale))) ^
                ((int)(_lightness * scale) << 8);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsEqual(HslColor left, HslColor right) =>
        left.Equals(right);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsNotEqual(HslColor left, HslColor right) =>
        !left.Equals(right);
    /// <summary>
    /// Each channel, hue included, is the arithmetic mean of the two inputs.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static HslColor Average(HslColor left, HslColor right) =>
        new((left._hue + right._hue) * 0.5F,
            (left._saturation + right._saturation) * 0.5F,
            (left._lightness + right._lightness) * 0.5F);
    #endregion
    #region ImplictConvert
    /// <summary>
    /// Only the red, green and blue values of the RgbaColor are used, and the alpha is discarded.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static HslColor FromVector4(RgbaColor color)
    {
        var components = default(Vector3);
        RgbToHsl(color.RValue, color.GValue, color.BValue, out components.X, out components.Y, out components.Z);
        return new HslColor(components);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static HslColor FromRgbColor(RgbColor color) => FromComponents<RgbColor>(color);
    /// <summary>
    /// The alpha of the result is always 1.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbaColor ToVector4(HslColor color)
    {
        var components = default(Vector3);
        HslToRgb(color._hue, color._saturation, color._lightness, out components.X, out components.Y, out components.Z);
        return new RgbaColor(components, 1f);
    }

    /// <summary>
    /// FromRgbBytes scales the byte channels of the Color, and its alpha is not read.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static HslColor FromDrawingColor(Color color)
    {
        var components = default(Vector3);
        FromRgbBytes(color.R, color.G, color.B, out components.X, out components.Y, out components.Z);
        return new HslColor(components);
    }
    /// <summary>
    /// Returns an opaque Color with alpha 255.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Color ToDrawingColor(HslColor color)
    {
        ToRgbBytes(color._hue, color._saturation, color._lightness, out var r, out var g, out var b);
        return Color.FromArgb(255, r, g, b);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Deconstruct(out float h, out float s, out float l)
    {
        h = _hue;
        s = _saturation;
        l = _lightness;
    }

    /// <summary>
    /// Equality is judged after converting left to RGB. Two HSL values with zero saturation that
    /// differ only in hue both convert to the same grey (L, L, L).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool EqualsRgb(HslColor left, RgbColor right) => RgbColor.IsEqual(left.Rgb, right);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool NotEqualsRgb(HslColor left, RgbColor right) => RgbColor.IsNotEqual(left.Rgb, right);

    /// <summary>
    /// The tuple items become hue, saturation and lightness unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static HslColor FromTuple(ValueTuple<float, float, float> left) => new(left.Item1, left.Item2, left.Item3);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ValueTuple<float, float, float> ToTuple(HslColor right) => new(right._hue, right._saturation, right._lightness);
    #endregion

    /// <summary>
    /// Writable span over the three contiguous floats beginning at _hue. It must not outlive this
    /// instance.
    /// </summary>
    [UnscopedRef]
    public Span<float> ComponentSpan
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => MemoryMarshal.CreateSpan(ref _hue, 3);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool TryFromSpan(ReadOnlySpan<float> source, out HslColor dest)
    {
        // Resetting dest means a source that is too short yields an all-zero colour and a false
        // result.
        dest = default;

        if (source.Length < 3)
            return false;

        // Elements past the third are ignored.
        source[..3].CopyTo(dest.ComponentSpan);
        return true;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryCopyTo(Span<float> destination, out int written)
    {
        // Zero is reported when the destination is too short; on success exactly three floats are
        // written.
        written = 0;

        if (destination.Length < 3)
            return false;

        ComponentSpan.CopyTo(destination);
        written = 3;
        return true;
    }

    /// <summary>
    /// Returns default when the string is rejected, rather than throwing.
    /// </summary>
    public static HslColor Parse(string s, IFormatProvider? provider = null) =>
        ColorParser.TryParse<HslColor, float>(s.AsSpan(), out var result, ",", provider,
                                              default, default, default, 0f)
            ? result
            : default;

    /// <summary>
    /// AsSpan turns a null string into an empty span before ColorParser sees it.
    /// </summary>
    public static bool TryParse(string? s, IFormatProvider? provider, out HslColor result) =>
        ColorParser.TryParse<HslColor, float>(s.AsSpan(), out result, ",", provider,
                                              default, default, default, 0f);

    public static HslColor Parse(ReadOnlySpan<char> s, IFormatProvider? provider = null) =>
        ColorParser.TryParse<HslColor, float>(s, out var result, ",", provider,
                                              default, default, default, 0f)
            ? result
            : default;

    public static bool TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out HslColor result) =>
        ColorParser.TryParse<HslColor, float>(s, out result, ",", provider,
                                              default, default, default, 0f);

    /// <summary>
    /// Built once per type from the Hsl stage, the degree unit from IHueConverter, and CssLength
    /// entries for saturation and lightness, each with "%" and 1f.
    /// </summary>
    private static readonly ColorSet _description =
        new(Stage2.Hsl,
            IHueConverter.DegreeUnit,
            new CssLength(FeatureFlags.HslSaturation, default(FloatPair<float>?), "%", 1f),
            new CssLength(FeatureFlags.HslLightness, default(FloatPair<float>?), "%", 1f));

    #region Interface members under the names this version gives them
    /// <summary>
    /// These explicit implementations forward to the public members. MinValue is Black and MaxValue
    /// is White.
    /// </summary>
    static ColorSet IProvider2.Default => ColorSpace;
    static HslColor IMinMaxValue<HslColor>.MinValue => Black;
    static HslColor IMinMaxValue<HslColor>.MaxValue => White;
    [UnscopedRef] ref Vector3 IVector3Tuple.Vector => ref ComponentsRef;
    RgbColor IDescribedValue.Descriptor => Rgb;
    string IDescribedValue.Format(ColorFormat2 format, IFormatProvider provider) => ToString(format, provider);
    /// <summary>
    /// The interface-level RGB conversion calls HslToRgbVector directly.
    /// </summary>
    static void IVector3Factory<HslColor>.ConvertToRgb(Vector3 vector, out RgbColor color) => HslToRgbVector(vector, out color);
    static RgbaColor IFactory2<RgbaColor, HslColor>.Create(HslColor source) => ToVector4(source);
    static (float, float, float) IFactory2<(float, float, float), HslColor>.Create(HslColor source) => ToTuple(source);
    static bool IParser<HslColor, float>.TryFromSpan(ReadOnlySpan<float> text, out HslColor result) => TryFromSpan(text, out result);
    bool ISpanSearcher<float>.TryCopyTo(Span<float> span, out int index) => TryCopyTo(span, out index);
    #endregion
}
