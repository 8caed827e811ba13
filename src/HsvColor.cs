/*
 * Holds a color as three floats for hue, saturation and value, laid over one Vector3 so the same
 * 12 bytes can be read as a vector, as named channels or as a span. Every path from RgbColor,
 * RgbaColor, System.Drawing.Color, bytes or any IPoint3D into this type runs through VectorToHsv.
 * Every path back out runs through VectorToHwb, which rebuilds the channels from chroma and a hue
 * scaled by 6. Equality and hashing compare channels after quantizing them to steps of 1/65535.
 * Parsing goes to ColorParser with a comma separator, and the explicit interface members at the
 * end forward to the public methods.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text.Json.Serialization;

[StructLayout(LayoutKind.Explicit)]
public partial struct HsvColor : IHueConverter, IProvider2, ISplittable, IHueRange, IVector3Factory<HsvColor>, IDescribedValue, IVector3Tuple, IColorChannels<float>, IBounded2, ISpanSearcher<float>,
    ITuple, IEquatable<HsvColor>, IFactory2<RgbaColor, HsvColor>, IFactory<RgbaColor, HsvColor>, IFactory2<(float, float, float), HsvColor>, IFactory<(float, float, float), HsvColor>,
    IMinMaxValue<HsvColor>, INamedTuple<HsvColor, float>, IAddOps<HsvColor, float>, IParser<HsvColor, float>, IColorAdd<HsvColor, float>, IParsable<HsvColor>, ISpanParsable<HsvColor>
{
    /// <summary>
    /// Channel descriptors used by formatting and parsing: the first channel uses the hue degree
    /// unit, and the other two are percent lengths with a scale of 1.
    /// </summary>
    private static readonly ColorSet _colorSet = new(
        Stage2.Hsv,
        IHueConverter.DegreeUnit,
        new CssLength((FeatureFlags)17180000786ul, null, "%", 1F),
        new CssLength((FeatureFlags)17180066069ul, null, "%", 1F)
        );

    /// <summary>
    /// Explicit layout puts vector at offset 0 and r, g, b at offsets 0, 4 and 8, so each float
    /// aliases X, Y or Z and writing either view changes the other; here r, g and b hold hue,
    /// saturation and value.
    /// </summary>
    [FieldOffset(0)]
    private Vector3 vector;
    [FieldOffset(0)]
    private float r;
    [FieldOffset(4)]
    private float g;
    [FieldOffset(8)]
    private float b;

    public static ColorSet GetDescriptor() => _colorSet;
    /// <summary>
    /// Black is all zeros and White is hue 0, saturation 0, value 1; the two also serve as MinValue
    /// and MaxValue for IMinMaxValue.
    /// </summary>
    public static HsvColor Black => new(Vector3.Zero);
    public static HsvColor White => new(0f, 0f, 1f);
    static HsvColor IMinMaxValue<HsvColor>.MinValue => Black;
    static HsvColor IMinMaxValue<HsvColor>.MaxValue => White;

    /// <summary>
    /// Returns a reference into this struct's own storage, which UnscopedRef permits, so
    /// assignments through it change this instance in place.
    /// </summary>
    [UnscopedRef]
    public ref Vector3 Components
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => ref vector;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HsvColor(float h, float s, float v)
    {
        // SkipInit marks r, g and b as assigned without writing them; the vector assignment that
        // follows fills the same bytes, so every channel still ends up set.
        Unsafe.SkipInit(out r);
        Unsafe.SkipInit(out g);
        Unsafe.SkipInit(out b);
        vector = new Vector3(h, s, v);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HsvColor(Vector3 components)
    {
        Unsafe.SkipInit(out r);
        Unsafe.SkipInit(out g);
        Unsafe.SkipInit(out b);
        vector = components;
    }

    /// <summary>
    /// Hue, Saturation and Value go to JSON under the names r, g and b; Intensity is a second name
    /// for the value field and is ignored so that field is written once.
    /// </summary>
    [JsonPropertyName(nameof(r))]
    public float Hue { get => r; set => r = value; }
    [JsonPropertyName(nameof(g))]
    public float Saturation { get => g; set => g = value; }
    [JsonIgnore]
    public float Intensity { get => b; set => b = value; }
    [JsonPropertyName(nameof(b))]
    public float Value { get => b; set => b = value; }

    public override string ToString()
    {
        return ColorFormat2.Angle.FormatToString<HsvColor>(r, g, b);
    }
    public string ToString(ColorFormat2 fmtr, IFormatProvider? provider = null)
    {
        return fmtr.FormatToString<HsvColor>(r, g, b, provider);
    }

    /// <summary>
    /// Recomputed through HsvToHwbComponents on every read; nothing is cached.
    /// </summary>
    public RgbColor Hwb
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            HsvToHwbComponents(r, g, b, out float H, out float S, out float V);
            return new(H, S, V);
        }
    }

    #region Conversions

    /// <summary>
    /// Takes X, Y and Z of the point as the source channels of VectorToHsv, so an RgbColor or any
    /// other IPoint3D converts the same way.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static HsvColor FromVector<T>(T rgb) where T : struct, IPoint3D
    {
        VectorToHsv(
            new(rgb.X, rgb.Y, rgb.Z),
            out HsvColor result);
        return result;
    }

    /// <summary>
    /// The output is HSV despite the name: each byte is multiplied by a constant that takes 255 to
    /// about 1.0 and 0 to 0, and the floats then go through FloatsToHsv.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void BytesToFloats(
        byte r, byte g, byte b,
        out float r0, out float r1, out float r2)
    {
        FloatsToHsv(
            r * .003921569f, g * .003921569f, b * .003921569f,
            out r0, out r1, out r2);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void FloatsToHsv(
        float r, float g, float b,
        out float r0, out float r1, out float r2)
    {
        VectorToHsv(
            new(r, g, b),
            out HsvColor result);
        result.Deconstruct(out r0, out r1, out r2);
    }

    /// <summary>
    /// Starts from Black, so a largest channel of zero or below yields all zeros. Otherwise Value
    /// is the largest channel, and Saturation (delta / max) and Hue are set only when the channels
    /// differ, so greys keep hue and saturation 0. Example: (1, 0.5, 0.5) gives max 1, min 0.5,
    /// delta 0.5, Saturation 0.5, Value 1.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void VectorToHsv(Vector3 srcRgb, out HsvColor result)
    {
        Vector3Helpers.MinMax(srcRgb, out float min, out float max);
        result = Black;
        if (max > 0F)
        {
            result.Value = max;
            float delta = max - min;
            if (min != max)
            {
                result.Saturation = delta / max;
                result.Hue = IHueConverter.ComputeHue(srcRgb, max, delta);
            }
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void HsvToBytes(
        float r, float g, float b,
        out byte r0, out byte r1, out byte r2)
    {
        // The converted floats are clamped to 0..1, scaled by 255 and truncated, so 0.5 becomes
        // 127 and anything above 1 becomes 255.
        Vector3 rgb;

        HsvToHwbComponents(
            r, g, b,
            out rgb.X, out rgb.Y, out rgb.Z);
        rgb = Vector3.Clamp(rgb, Vector3.Zero, Vector3.One);
        rgb *= 255F;
        r0 = (byte)rgb.X;
        r1 = (byte)rgb.Y;
        r2 = (byte)rgb.Z;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void HsvToHwbComponents(
        float r, float g, float b,
        out float r0, out float r1, out float r2)
    {
        VectorToHwb(new(r, g, b), out RgbColor rgbA);
        rgbA.GetFloats(out r0, out r1, out r2);
    }

    /// <summary>
    /// Reads X as hue, Y as saturation and Z as value. The result starts as the grey (v, v, v) and
    /// stays that way when saturation is zero or below. Otherwise chroma = s * v and min = v -
    /// chroma are passed along with the hue times 6. Example: s 0.5 and v 0.8 give chroma 0.4 and
    /// min 0.4, and a hue of 0.5 becomes 3.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void VectorToHwb(Vector3 A, out RgbColor result)
    {
        result = new RgbColor(A.Z, A.Z, A.Z);
        // Views the result's storage as a Vector3 so that HueToRgb writes the channels straight
        // into it; this depends on RgbColor having the same layout as a Vector3.
        ref Vector3 rgb = ref Unsafe.As<RgbColor, Vector3>(ref result);
        if (A.Y > 0F)
        {
            float chroma = A.Y * A.Z;
            float min = A.Z - chroma;
            IHueConverter.HueToRgb(A.X * 6F, chroma, min, out rgb);
        }
    }




    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly bool Equals(object? obj)
    {
        return obj is HsvColor other &&
            Equals(other);
    }

    /// <summary>
    /// Each channel is multiplied by 65535 and truncated to int before comparing, so values closer
    /// than one step can still be equal: 0.5 and 0.500001 both give 32767.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Equals(HsvColor other)
    {
        return ((int)(r * 65535F)).Equals((int)(other.r * 65535F)) &&
            ((int)(g * 65535F)).Equals((int)(other.g * 65535F)) &&
            ((int)(b * 65535F)).Equals((int)(other.b * 65535F));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly int GetHashCode()
    {
        // Uses the same quantization as Equals, so equal colors hash alike. Shifts bind tighter
        // than | and ^, so hue is shifted up 16 bits and ORed with saturation, then the result is
        // XORed with value shifted up 8 bits.
        return
            ((int)(r * 65535F) << 16 | (int)(g * 65535F)) ^
                (int)(b * 65535F) << 8
        ;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(HsvColor left, HsvColor right) => left.Equals(right);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(HsvColor left, HsvColor right) => !left.Equals(right);

    /// <summary>
    /// Each channel is averaged as a plain number, hue included.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static HsvColor Average(HsvColor first, HsvColor second) => new(
        (first.r + second.r) * 0.5F,
        (first.g + second.g) * 0.5F,
        (first.b + second.b) * 0.5F);
    /// <summary>
    /// <c>RgbaColor -> HsvColor</c>
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static HsvColor FromRgba(RgbaColor argb)
    {
        Vector3 dest;

        // Only the red, green and blue values are read; the alpha of the source is dropped.
        FloatsToHsv(
            argb.RValue, argb.GValue, argb.BValue,
            out dest.X, out dest.Y, out dest.Z);
        return new(dest);
    }
    /// <summary>
    /// <c>RgbColor -> HsvColor</c>
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static HsvColor FromHwb(RgbColor hsv)
    {
        // The RgbColor's X, Y and Z are converted like those of any other point.
        return FromVector(hsv);
    }
    /// <summary>
    /// <c>HsvColor -> RgbaColor</c>
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbaColor ToRgba(HsvColor rgbl_update)
    {
        Vector3 dest;

        HsvToHwbComponents(
            rgbl_update.r, rgbl_update.g, rgbl_update.b,
            out dest.X, out dest.Y, out dest.Z);
        // Alpha in the returned RgbaColor is fixed at 1.
        return new(dest, 1F);
    }
    /// <summary>
    /// <c>Color -> HsvColor</c>
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static HsvColor FromDrawingColor(System.Drawing.Color rgb)
    {
        Vector3 dest;

        // The color's alpha is ignored; BytesToFloats already returns HSV components.
        BytesToFloats(
            rgb.R, rgb.G, rgb.B,
            out dest.X, out dest.Y, out dest.Z);
        return new(dest);
    }
    /// <summary>
    /// <c>HsvColor -> Color</c>
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static System.Drawing.Color ToDrawingColor(HsvColor rgbl_update)
    {
        HsvToBytes(
            rgbl_update.r, rgbl_update.g, rgbl_update.b,
            out byte r, out byte g, out byte b);
        // The result is always fully opaque, with alpha 255.
        return System.Drawing.Color.FromArgb(255, r, g, b);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly void Deconstruct(out float r0, out float r1, out float r2)
    {
        r0 = r;
        r1 = g;
        r2 = b;
    }

    /// <summary>
    /// Converts this color to RgbColor through Hwb and leaves the comparison itself to
    /// RgbColor.IsEqual; NotEqualsHwb does the same with IsNotEqual.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool EqualsHwb(HsvColor rgbL_update, RgbColor A) => RgbColor.IsEqual(rgbL_update.Hwb, A);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool NotEqualsHwb(HsvColor Value, RgbColor A) => RgbColor.IsNotEqual(Value.Hwb, A);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static HsvColor FromTuple((float r, float g, float b) value)
    {
        // Tuple items map in order to hue, saturation and value, with no conversion.
        return new(value.r, value.g, value.b);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static (float r, float g, float b) ToTuple(HsvColor value)
    {
        return new(value.r, value.g, value.b);
    }

    #endregion

    #region ColorModel mixins

    public unsafe Span<float> Span
    {
        // The span covers the three floats of the instance it was taken from, so writes through it
        // change that instance's channels.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => MemoryMarshal.CreateSpan(ref Unsafe.As<Vector3, float>(ref vector), 3);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool TryFromSpan(ReadOnlySpan<float> src, out HsvColor result)
    {
        // Copies only the first three floats and ignores any extra ones; with fewer than three it
        // returns false and leaves result as default, which equals Black.
        result = default;
        if (src.Length < 3)
            return false;
        src[..3].CopyTo(result.Span);
        return true;
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryCopyTo(Span<float> dest, out int dwords)
    {
        // Writes the three channels to the start of dest and sets dwords to 3; if dest holds fewer
        // than three floats, nothing is written and dwords stays 0.
        dwords = 0;
        if (dest.Length < 3)
            return false;
        Span.CopyTo(dest);
        dwords = 3;
        return true;
    }

    public static HsvColor Parse(string src, IFormatProvider? provider = null)
    {
        // On failure this returns default, which is all zeros, instead of throwing, so a failed
        // parse looks the same as Black.
        return !ColorParser.TryParse<HsvColor, float>(src.AsSpan(), out HsvColor result, ",", provider) ? default : result;
    }

    public static bool TryParse(string src, IFormatProvider? provider, out HsvColor result)
    {
        // Returns the parser's success flag; the input is split on commas.
        return ColorParser.TryParse<HsvColor, float>(src.AsSpan(), out result, ",", provider);
    }

    public static HsvColor Parse(ReadOnlySpan<char> src, IFormatProvider? provider = null)
    {
        return !ColorParser.TryParse<HsvColor, float>(src, out HsvColor result, ",", provider) ? default : result;
    }

    public static bool TryParse(ReadOnlySpan<char> src, IFormatProvider? provider, out HsvColor result)
    {
        return ColorParser.TryParse<HsvColor, float>(src, out result, ",", provider);
    }

    #endregion

    #region Interface members under the names this version gives them
    /// <summary>
    /// These explicit members forward to the public methods. Descriptor is the converted Hwb value,
    /// and the tuple factory reads the components through the IVector3Tuple view.
    /// </summary>
    static ColorSet IProvider2.Default => GetDescriptor();
    [UnscopedRef] ref Vector3 IVector3Tuple.Vector => ref Components;
    RgbColor IDescribedValue.Descriptor => Hwb;
    string IDescribedValue.Format(ColorFormat2 format, IFormatProvider provider) => ToString(format, provider);
    static void IVector3Factory<HsvColor>.ConvertToRgb(Vector3 vector, out RgbColor color) => VectorToHwb(vector, out color);
    static RgbaColor IFactory2<RgbaColor, HsvColor>.Create(HsvColor source) => ToRgba(source);
    static (float, float, float) IFactory2<(float, float, float), HsvColor>.Create(HsvColor source) => (((IVector3Tuple)source).Vector.X, ((IVector3Tuple)source).Vector.Y, ((IVector3Tuple)source).Vector.Z);
    static bool IParser<HsvColor, float>.TryFromSpan(ReadOnlySpan<float> text, out HsvColor result) => TryFromSpan(text, out result);
    /// <summary>
    /// The out value called index receives the count of floats written, 3 or 0, not a position.
    /// </summary>
    bool ISpanSearcher<float>.TryCopyTo(Span<float> span, out int index) => TryCopyTo(span, out index);
    #endregion
}
