/*
 * Stores a colour as three floats (hue, saturation, intensity) and converts it to and from RGB
 * floats, RGB bytes, RgbaColor, System.Drawing.Color and tuples. Every conversion from RGB goes
 * through FromRgbVector, and every conversion to RGB goes through HsvToRgbVector, so changing the
 * colour model means changing just those two methods. The three named fields and the Vector3 share
 * the same bytes, so a write through either view is seen by the other. Equality and hashing
 * compare components after scaling by 65535 and truncating, and text parsing is handed to
 * ColorParser with a comma separator.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text.Json.Serialization;

/// <summary>
/// Explicit layout lets _components overlay the three float fields at offsets 0, 4 and 8.
/// ComponentSpan, ComponentsRef and the constructors all rely on this overlap, so one offset must
/// not be changed without the others.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
public struct HsiColor :
    IHueConverter,
    IProvider2,
    ISplittable,
    IHueRange,
    IVector3Factory<HsiColor>,
    IDescribedValue,
    IVector3Tuple,
    IColorChannels<float>,
    IBounded2,
    ISpanSearcher<float>,
    ITuple,
    IEquatable<HsiColor>,
    IFactory2<RgbaColor, HsiColor>,
    IFactory<RgbaColor, HsiColor>,
    IFactory2<ValueTuple<float, float, float>, HsiColor>,
    IFactory<ValueTuple<float, float, float>, HsiColor>,
    IMinMaxValue<HsiColor>,
    INamedTuple<HsiColor, float>,
    IAddOps<HsiColor, float>,
    IParser<HsiColor, float>,
    IColorAdd<HsiColor, float>,
    IParsable<HsiColor>,
    ISpanParsable<HsiColor>
{
    /// <summary>
    /// Vector view of all three channels: X aliases _hue, Y aliases _saturation and Z aliases
    /// _intensity.
    /// </summary>
    [FieldOffset(0)]
    private Vector3 _components;
    [FieldOffset(0)]
    private float _hue;
    [FieldOffset(4)]
    private float _saturation;
    [FieldOffset(8)]
    private float _intensity;

    /// <summary>
    /// Metadata describing this colour space, shared by all instances and also returned through
    /// IProvider2.Default.
    /// </summary>
    public static ColorSet ColorSpace => _description;

    public static HsiColor Black => new(Vector3.Zero);

    /// <summary>
    /// Zero hue and zero saturation with intensity 1.
    /// </summary>
    public static HsiColor White => new(0f, 0f, 1f);

    /// <summary>
    /// UnscopedRef allows returning a reference into this struct, so the reference is valid only
    /// while the instance it came from is alive and must not outlive a local copy.
    /// </summary>
    [UnscopedRef]
    public ref Vector3 ComponentsRef
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => ref _components;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HsiColor(float hue, float saturation, float intensity)
    {
        // The compiler requires each field to be definitely assigned. SkipInit satisfies that for
        // the aliased floats, and the following Vector3 write fills the same twelve bytes.
        Unsafe.SkipInit(out _hue);
        Unsafe.SkipInit(out _saturation);
        Unsafe.SkipInit(out _intensity);
        _components = new Vector3(hue, saturation, intensity);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HsiColor(Vector3 components)
    {
        Unsafe.SkipInit(out _hue);
        Unsafe.SkipInit(out _saturation);
        Unsafe.SkipInit(out _intensity);
        _components = components;
    }

    public float Hue
    {
        set => _hue = value;
    }

    public float Saturation
    {
        set => _saturation = value;
    }

    [JsonPropertyName("b")]
    public float Intensity
    {
        get => _intensity;
        set => _intensity = value;
    }

    /// <inheritdoc />
    public override string ToString() =>
        ColorFormat2.Angle.Format<HsiColor>(_hue, _saturation, _intensity, null, default(float?));

    /// <summary>
    /// All layout is handled by the given ColorFormat2, with no alpha value passed. ToString() uses
    /// ColorFormat2.Angle with no provider.
    /// </summary>
    public string ToString(ColorFormat2 format, IFormatProvider? formatProvider = null) =>
        format.Format<HsiColor>(_hue, _saturation, _intensity, formatProvider, default(float?));

    /// <summary>
    /// Computed on every access through HsvToRgb. Nothing is cached, so each read repeats the
    /// conversion.
    /// </summary>
    public RgbColor Rgb
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            HsvToRgb(_hue, _saturation, _intensity, out var r, out var g, out var b);
            return new RgbColor(r, g, b);
        }
    }

    #region Converters
    /// <summary>
    /// Reads X, Y and Z of any IPoint3D struct as red, green and blue on the same scale that
    /// FromRgbVector expects.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static HsiColor FromComponents<T>(T value) where T : struct, IPoint3D
    {
        FromRgbVector(new Vector3(value.X, value.Y, value.Z), out var hsi);
        return hsi;
    }

    /// <summary>
    /// Конвертировать 0,1,2 байты в три значения с плавающими точками (от 0 до 1)
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void FromRgbBytes(byte r, byte g, byte b,
                                    out float outH,
                                    out float outS,
                                    out float outI) =>
        RgbToHsi(r * 0.003921569f,
                 g * 0.003921569f,
                 b * 0.003921569f,
                 out outH,
                 out outS,
                 out outI);

    /// <summary>
    /// Конвертировать три значения с плавающими точками в другие три значения с плавающими точками
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void RgbToHsi(float r, float g, float b,
                                out float outH,
                                out float outS,
                                out float outI)
    {
        // Routing through FromRgbVector keeps a single implementation of the RGB-to-HSI formula.
        // The result is then split back into three out values.
        FromRgbVector(new Vector3(r, g, b), out var hsi);
        hsi.Deconstruct(out outH, out outS, out outI);
    }

    /// <summary>
    /// Конвертировать <see cref="Vector3"/> в <see cref="HsiColor"/>
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void FromRgbVector(Vector3 vec,
                                     out HsiColor hsi)
    {
        // min and max are the smallest and largest of the three channels, used both for the grey
        // test and for saturation.
        Vector3Helpers.MinMax(vec, out var min, out var max);

        // Starting from Black leaves hue and saturation at zero when the branch below is skipped,
        // so a grey input such as (0.4, 0.4, 0.4) yields (0, 0, 0.4).
        hsi = Black;

        var sum = vec.X + vec.Y + vec.Z;
        // Intensity is the mean of the channels: (0.6, 0.3, 0.3) sums to 1.2 and gives 0.4.
        hsi.Intensity = sum * 0.33333334f;

        // saturation, hue
        if (min != max)
        {
            var delta = max - min;
            // Saturation measures how far the smallest channel sits below the mean. For (0.6, 0.3,
            // 0.3) it is 1 - 0.3 / 0.4 = 0.25. The division is reached only when the channels
            // differ, so for non-negative input the intensity here is above zero.
            hsi.Saturation = 1f - min / hsi.Intensity;
            // Hue comes from the shared IHueConverter helper, which is given the input vector, the
            // largest channel and the spread between the channels.
            hsi.Hue = IHueConverter.ComputeHue(vec, max, delta);
        }
    }

    /// <summary>
    /// Конвертировать значения в 0,1,2 байты
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ToRgbBytes(float h, float s, float i,
                                  out byte outR,
                                  out byte outG,
                                  out byte outB)
    {
        // Declaring the vector first lets HsvToRgb write straight into its X, Y and Z fields.
        var clamped = default(Vector3);
        HsvToRgb(h, s, i, out clamped.X, out clamped.Y, out clamped.Z);

        // Clamping before scaling keeps every product within 0 to 255, so the byte casts below
        // cannot wrap. The casts truncate, so 0.999 becomes 254.745 and then 254.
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
    public static void HsvToRgb(float h, float s, float i,
                                out float outR,
                                out float outG,
                                out float outB)
    {
        // Wraps the three floats for HsvToRgbVector and unpacks the RgbColor result with
        // GetFloats.
        HsvToRgbVector(new Vector3(h, s, i), out var rgb);
        rgb.GetFloats(out outR, out outG, out outB);
    }

    /// <summary>
    /// Конвертировать значения <see cref="Vector3"/> в <see cref="RgbColor"/>
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void HsvToRgbVector(Vector3 vec,
                                      out RgbColor rgb)
    {
        // Zero intensity always yields RgbColor.Zero(), whatever the hue and saturation are.
        if (vec.Z == 0.0F)
        {
            rgb = RgbColor.Zero();
            return;
        }

        // saturation
        if (vec.Y == 0.0F)
        {
            // With zero saturation every channel equals the intensity, which gives a grey.
            rgb = new RgbColor(vec.Z, vec.Z, vec.Z);
            return;
        }

        // The hue is scaled by six before being passed to HueToRgb. For example, h = 0.25, s = 0.5
        // and i = 0.6 give sector 1.5.
        var sector = vec.X * 6.0f;
        // fraction is 0 at even sectors and 1 at odd ones. Sector 1.5 gives 1 - |1.5 - 1| = 0.5.
        var fraction = 1.0f - float.Abs((sector % 2.0F) - 1.0F);
        // Continuing the example, chroma = 3 × 0.6 × 0.5 / 1.5 = 0.6.
        var chroma = 3.0f * vec.Z * vec.Y / (1.0f + fraction);
        // Lowest channel value, which is 0.6 × (1 - 0.5) = 0.3 in the example.
        var min = vec.Z * (1.0f - vec.Y);

        IHueConverter.HueToRgb(sector, chroma, min, out var result);
        // The channels produced by HueToRgb pass through Vector3Helpers.Saturate before being
        // returned.
        result = Vector3Helpers.Saturate(result);

        // Reinterprets the Vector3 as an RgbColor. This relies on RgbColor having the same
        // three-float layout.
        rgb = Unsafe.As<Vector3, RgbColor>(ref result);
    }
    #endregion

    #region VectorOperations
    /// <inheritdoc />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object? other) =>
        other is HsiColor value &&
        Equals(value);
    /// <inheritdoc />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(HsiColor other)
    {
        // Each channel is multiplied by 65535 and truncated to int before comparing, so values
        // that land in the same integer step count as equal. For example, 0.5 and 0.500005 both
        // give 32767. This is therefore not a plain float comparison.
        const float scale = 0xFFFF;
        return
        ((int)(_hue * scale)).Equals((int)(other._hue * scale)) &&
        ((int)(_saturation * scale)).Equals((int)(other._saturation * scale)) &&
        ((int)(_intensity * scale)).Equals((int)(other._intensity * scale));
    }

    /// <inheritdoc />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode()
    {
        // Uses the same scaled, truncated channels as Equals, so colours that compare equal
        // produce equal hashes. The hue is shifted 16 bits and OR-ed with the saturation, then the
        // intensity shifted 8 bits is XOR-ed in, so the bit ranges overlap.
        const float scale = 0xFFFF;
        return (((int)(_hue * scale) << 16) |
                ((int)(_saturation * scale))) ^
                ((int)(_intensity * scale) << 8);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsEqual(HsiColor left, HsiColor right) =>
        left.Equals(right);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsNotEqual(HsiColor left, HsiColor right) =>
        !left.Equals(right);

    /// <summary>
    /// Plain per-channel mean, with hue treated like any other number: hues 0.1 and 0.3 give 0.2.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static HsiColor Average(HsiColor left, HsiColor right) =>
        new((left._hue + right._hue) * 0.5f,
            (left._saturation + right._saturation) * 0.5f,
            (left._intensity + right._intensity) * 0.5f);
    #endregion
    #region ImplictConvert
    /// <summary>
    /// The alpha of the incoming RgbaColor is dropped; only RValue, GValue and BValue are
    /// converted.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static HsiColor FromVector4(RgbaColor color)
    {
        var components = default(Vector3);
        RgbToHsi(color.RValue, color.GValue, color.BValue,
                 out components.X, out components.Y, out components.Z);
        return new HsiColor(components);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static HsiColor FromRgbColor(RgbColor color) =>
        FromComponents<RgbColor>(color);
    /// <summary>
    /// The result always has alpha 1, since HsiColor stores no alpha.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbaColor ToVector4(HsiColor color)
    {
        var components = default(Vector3);
        HsvToRgb(color._hue, color._saturation, color._intensity,
                 out components.X, out components.Y, out components.Z);
        return new RgbaColor(components, 1f);
    }

    /// <summary>
    /// The byte channels go through FromRgbBytes, which multiplies each by 0.003921569, so 255 maps
    /// to about 1. The alpha of the Color is ignored.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static HsiColor FromDrawingColor(Color color)
    {
        var components = default(Vector3);
        FromRgbBytes(color.R, color.G, color.B,
                     out components.X, out components.Y, out components.Z);
        return new HsiColor(components);
    }
    /// <summary>
    /// Alpha is fixed at 255 in the returned Color.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Color ToDrawingColor(HsiColor color)
    {
        ToRgbBytes(color._hue, color._saturation, color._intensity,
                   out var r, out var g, out var b);
        return Color.FromArgb(255, r, g, b);
    }

    /// <summary>
    /// RgbToHsi also uses this to split a converted colour into its out values.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Deconstruct(out float h, out float s, out float i)
    {
        h = _hue;
        s = _saturation;
        i = _intensity;
    }

    /// <summary>
    /// Compares in RGB space by converting left through Rgb, so hue and saturation count only
    /// through the RGB they produce. Any HSI value with zero intensity converts to RgbColor.Zero().
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool EqualsRgb(HsiColor left, RgbColor right) =>
        RgbColor.IsEqual(left.Rgb, right);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool NotEqualsRgb(HsiColor left, RgbColor right) =>
        RgbColor.IsNotEqual(left.Rgb, right);

    /// <summary>
    /// Item1, Item2 and Item3 are taken as hue, saturation and intensity, with no range checks.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static HsiColor FromTuple(ValueTuple<float, float, float> left) =>
        new(left.Item1, left.Item2, left.Item3);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ValueTuple<float, float, float> ToTuple(HsiColor right) =>
        new(right._hue, right._saturation, right._intensity);
    #endregion

    /// <summary>
    /// Views the three channels as a writable span starting at _hue, which works because the fields
    /// are contiguous. UnscopedRef ties the lifetime of the span to this instance.
    /// </summary>
    [UnscopedRef]
    public Span<float> ComponentSpan
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => MemoryMarshal.CreateSpan(ref _hue, 3);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool TryFromSpan(ReadOnlySpan<float> source, out HsiColor dest)
    {
        // dest is reset first, so a failed call leaves every channel at zero.
        dest = default;

        if (source.Length < 3)
            return false;

        // Only the first three floats are used; any further elements are ignored.
        source.Slice(0, 3).CopyTo(dest.ComponentSpan);
        return true;
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryCopyTo(Span<float> destination, out int written)
    {
        // written stays 0 and nothing is copied when the destination holds fewer than three
        // floats.
        written = 0;

        if (destination.Length < 3)
            return false;

        ComponentSpan.CopyTo(destination);
        written = 3;
        return true;
    }

    /// <summary>
    /// Returns default, with all channels zero, when ColorParser rejects the text, instead of
    /// throwing.
    /// </summary>
    public static HsiColor Parse(string s, IFormatProvider? provider = null) =>
        ColorParser.TryParse<HsiColor, float>(s.AsSpan(), out var result, ",", provider,
                                              default, default, default, 0f)
            ? result
            : default;

    /// <summary>
    /// AsSpan turns a null string into an empty span, so null reaches ColorParser as empty text
    /// rather than throwing here.
    /// </summary>
    public static bool TryParse(string? s, IFormatProvider? provider, out HsiColor result) =>
        ColorParser.TryParse<HsiColor, float>(s.AsSpan(), out result, ",", provider,
                                              default, default, default, 0f);

    public static HsiColor Parse(ReadOnlySpan<char> s, IFormatProvider? provider = null) =>
        ColorParser.TryParse<HsiColor, float>(s, out var result, ",", provider,
                                              default, default, default, 0f)
            ? result
            : default;

    public static bool TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out HsiColor result) =>
        ColorParser.TryParse<HsiColor, float>(s, out result, ",", provider,
                                              default, default, default, 0f);

    /// <summary>
    /// Static metadata built once from the Hsi stage, the hue unit from IHueConverter, and two
    /// CssLength entries for saturation and intensity, each with "%" and 1f.
    /// </summary>
    private static readonly ColorSet _description =
        new(Stage2.Hsi,
            IHueConverter.DegreeUnit,
            new CssLength(FeatureFlags.HsiSaturation, default(FloatPair<float>?), "%", 1f),
            new CssLength(FeatureFlags.HsiIntensity, default(FloatPair<float>?), "%", 1f));

    #region Interface members under the names this version gives them
    /// <summary>
    /// These explicit interface members forward to the public members above, so interface callers
    /// and direct callers get identical results. MinValue maps to Black and MaxValue maps to White.
    /// </summary>
    static ColorSet IProvider2.Default => ColorSpace;
    static HsiColor IMinMaxValue<HsiColor>.MinValue => Black;
    static HsiColor IMinMaxValue<HsiColor>.MaxValue => White;
    [UnscopedRef] ref Vector3 IVector3Tuple.Vector => ref ComponentsRef;
    RgbColor IDescribedValue.Descriptor => Rgb;
    string IDescribedValue.Format(ColorFormat2 format, IFormatProvider provider) => ToString(format, provider);
    /// <summary>
    /// Uses HsvToRgbVector, the same conversion that the Rgb property reaches through HsvToRgb.
    /// </summary>
    static void IVector3Factory<HsiColor>.ConvertToRgb(Vector3 vector, out RgbColor color) => HsvToRgbVector(vector, out color);
    static RgbaColor IFactory2<RgbaColor, HsiColor>.Create(HsiColor source) => ToVector4(source);
    static (float, float, float) IFactory2<(float, float, float), HsiColor>.Create(HsiColor source) => ToTuple(source);
    static bool IParser<HsiColor, float>.TryFromSpan(ReadOnlySpan<float> text, out HsiColor result) => TryFromSpan(text, out result);
    bool ISpanSearcher<float>.TryCopyTo(Span<float> span, out int index) => TryCopyTo(span, out index);
    #endregion
}
