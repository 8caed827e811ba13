/*
 * Holds three floats over one Vector3 and converts to and from RgbColor, RgbaColor,
 * System.Drawing.Color and bytes by complementing each channel, c to 1 - c for floats and 255 - c
 * for bytes. Every conversion in both directions uses this complement. Because complementing twice
 * gives back the original value, the same step serves as both the forward and the reverse: (0.2,
 * 0.5, 1) converts to (0.8, 0.5, 0) and back. Equality and hashing use channels quantized to steps
 * of 1/65535, and parsing goes through ColorParser with a comma separator.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit)]
public partial struct RgbColor2 : IProvider2, ISplittable, IVector3Factory<RgbColor2>, IDescribedValue, IVector3Tuple, IColorChannels<float>, IBounded2, ISpanSearcher<float>,
    ITuple, IEquatable<RgbColor2>, IFactory2<RgbaColor, RgbColor2>, IFactory<RgbaColor, RgbColor2>, IFactory2<(float, float, float), RgbColor2>, IFactory<(float, float, float), RgbColor2>,
    IMinMaxValue<RgbColor2>, INamedTuple<RgbColor2, float>, IAddOps<RgbColor2, float>, IParser<RgbColor2, float>, IColorAdd<RgbColor2, float>, IParsable<RgbColor2>, ISpanParsable<RgbColor2>
{
    /// <summary>
    /// Channel descriptors for formatting and parsing: three percent lengths with a scale of 1.
    /// </summary>
    private static readonly ColorSet _colorSet = new(
        Stage2.Rgb2,
        new CssLength((FeatureFlags)8590000132ul, null, "%", 1F),
        new CssLength((FeatureFlags)8590065669ul, null, "%", 1F),
        new CssLength((FeatureFlags)8590131206ul, null, "%", 1F));

    /// <summary>
    /// vector overlays r, g and b at offsets 0, 4 and 8, so each named float aliases X, Y or Z of
    /// the vector.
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
    /// Black holds 0 in every stored channel and White holds 1; these are also the IMinMaxValue
    /// minimum and maximum.
    /// </summary>
    public static RgbColor2 Black => new(Vector3.Zero);
    public static RgbColor2 White => new(Vector3.One);
    static RgbColor2 IMinMaxValue<RgbColor2>.MinValue => Black;
    static RgbColor2 IMinMaxValue<RgbColor2>.MaxValue => White;

    /// <summary>
    /// Returns a reference into this struct's own storage, so writes through it change this
    /// instance.
    /// </summary>
    [UnscopedRef]
    public ref Vector3 Components
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => ref vector;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RgbColor2(float r, float g, float b)
    {
        // SkipInit marks the aliased floats as assigned without writing them; the vector
        // assignment then fills the same bytes.
        Unsafe.SkipInit(out this.r);
        Unsafe.SkipInit(out this.g);
        Unsafe.SkipInit(out this.b);
        vector = new Vector3(r, g, b);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RgbColor2(Vector3 components)
    {
        Unsafe.SkipInit(out r);
        Unsafe.SkipInit(out g);
        Unsafe.SkipInit(out b);
        vector = components;
    }

    public override string ToString()
    {
        return ColorFormat2.Angle.FormatToString<RgbColor2>(r, g, b);
    }
    public string ToString(ColorFormat2 fmtr, IFormatProvider? provider = null)
    {
        return fmtr.FormatToString<RgbColor2>(r, g, b, provider);
    }

    /// <summary>
    /// Recomputed on every read by complementing the stored channels through ToHwbComponents.
    /// </summary>
    public RgbColor Hwb
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            ToHwbComponents(r, g, b, out float H, out float S, out float V);
            return new(H, S, V);
        }
    }

    #region Conversions

    /// <summary>
    /// Complements the point's X, Y and Z, so (0.25, 0, 1) becomes (0.75, 1, 0).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbColor2 FromVector<T>(T rgb) where T : struct, IPoint3D
    {
        Invert(
            new(rgb.X, rgb.Y, rgb.Z),
            out RgbColor2 result);
        return result;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void BytesToFloats(
        byte r, byte g, byte b,
        out float r0, out float r1, out float r2)
    {
        // Each byte is complemented first, then multiplied by a constant that takes 255 to about
        // 1.0, so byte 0 gives about 1 and byte 255 gives 0.
        r0 = (255 - r) * .003921569f;
        r1 = (255 - g) * .003921569f;
        r2 = (255 - b) * .003921569f;
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void InvertComponents(
        float r, float g, float b,
        out float r0, out float r1, out float r2)
    {
        Invert(
            new(r, g, b),
            out RgbColor2 result);
        result.Deconstruct(out r0, out r1, out r2);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void Invert(Vector3 srcRgb, out RgbColor2 result)
    {
        // After the subtraction, the vector's 12 bytes are reinterpreted as RgbColor2, whose
        // explicit layout puts r, g and b at X, Y and Z, so no per-field copy is needed.
        srcRgb = Vector3.One - srcRgb;
        result = Unsafe.As<Vector3, RgbColor2>(ref srcRgb);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void FloatsToBytes(
        float r, float g, float b,
        out byte r0, out byte r1, out byte r2)
    {
        // Complements each channel, scales it by 255 and truncates: 0.5 gives 127, 0 gives 255 and
        // 1 gives 0.
        r0 = (byte)((1 - r) * 255F);
        r1 = (byte)((1 - g) * 255F);
        r2 = (byte)((1 - b) * 255F);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ToHwbComponents(
        float r, float g, float b,
        out float r0, out float r1, out float r2)
    {
        VectorToHwb(new(r, g, b), out RgbColor rgbA);
        rgbA.GetFloats(out r0, out r1, out r2);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void VectorToHwb(Vector3 A, out RgbColor result)
    {
        // Uses the same complement as Invert, then reinterprets the vector as RgbColor; this
        // depends on RgbColor having the same layout as a Vector3.
        A = Vector3.One - A;
        result = Unsafe.As<Vector3, RgbColor>(ref A);
    }




    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly bool Equals(object? obj)
    {
        return obj is RgbColor2 other &&
            Equals(other);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Equals(RgbColor2 other)
    {
        // Channels are compared after multiplying by 65535 and truncating to int, so values that
        // differ by less than one step, such as 0.5 and 0.500001, compare equal.
        return ((int)(r * 65535F)).Equals((int)(other.r * 65535F)) &&
            ((int)(g * 65535F)).Equals((int)(other.g * 65535F)) &&
            ((int)(b * 65535F)).Equals((int)(other.b * 65535F));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly int GetHashCode()
    {
        // Uses the same quantization as Equals, so equal values hash alike: r is shifted up 16
        // bits and ORed with g, then XORed with b shifted up 8 bits.
        return
            ((int)(r * 65535F) << 16 | (int)(g * 65535F)) ^
                (int)(b * 65535F) << 8
        ;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(RgbColor2 left, RgbColor2 right) => left.Equals(right);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(RgbColor2 left, RgbColor2 right) => !left.Equals(right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbColor2 Average(RgbColor2 first, RgbColor2 second) => new(
        (first.r + second.r) * 0.5F,
        (first.g + second.g) * 0.5F,
        (first.b + second.b) * 0.5F);
    /// <summary>
    /// <c>RgbaColor -> RgbColor2</c>
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbColor2 FromRgba(RgbaColor argb)
    {
        Vector3 dest;

        // Only red, green and blue are read and complemented; alpha is dropped.
        InvertComponents(
            argb.RValue, argb.GValue, argb.BValue,
            out dest.X, out dest.Y, out dest.Z);
        return new(dest);
    }
    /// <summary>
    /// <c>RgbColor -> RgbColor2</c>
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbColor2 FromHwb(RgbColor hsv)
    {
        // Goes through FromVector, so the RgbColor's channels are complemented.
        return FromVector(hsv);
    }
    /// <summary>
    /// <c>RgbColor2 -> RgbaColor</c>
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbaColor ToRgba(RgbColor2 rgbl_update)
    {
        Vector3 dest;

        ToHwbComponents(
            rgbl_update.r, rgbl_update.g, rgbl_update.b,
            out dest.X, out dest.Y, out dest.Z);
        // Alpha in the returned RgbaColor is fixed at 1.
        return new(dest, 1F);
    }
    /// <summary>
    /// <c>Color -> RgbColor2</c>
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbColor2 FromDrawingColor(System.Drawing.Color rgb)
    {
        Vector3 dest;

        // Alpha is ignored; the bytes are complemented and scaled by BytesToFloats.
        BytesToFloats(
            rgb.R, rgb.G, rgb.B,
            out dest.X, out dest.Y, out dest.Z);
        return new(dest);
    }
    /// <summary>
    /// <c>RgbColor2 -> Color</c>
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static System.Drawing.Color ToDrawingColor(RgbColor2 rgb)
    {
        FloatsToBytes(
            rgb.r, rgb.g, rgb.b,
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

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool EqualsHwb(RgbColor2 B, RgbColor A) => RgbColor.IsEqual(B.Hwb, A);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool NotEqualsHwb(RgbColor2 Value, RgbColor A) => RgbColor.IsNotEqual(Value.Hwb, A);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbColor2 FromTuple((float r, float g, float b) value)
    {
        // Tuple items are stored as they are, without complementing.
        return new(value.r, value.g, value.b);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static (float r, float g, float b) ToTuple(RgbColor2 value)
    {
        return new(value.r, value.g, value.b);
    }

    #endregion

    #region ColorModel mixins

    public unsafe Span<float> Span
    {
        // The span covers the three floats of the instance it was taken from, so writes through it
        // change that instance.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => MemoryMarshal.CreateSpan(ref Unsafe.As<Vector3, float>(ref vector), 3);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool TryFromSpan(ReadOnlySpan<float> src, out RgbColor2 result)
    {
        // Copies only the first three floats; with fewer than three it returns false and result
        // stays default, which equals Black.
        result = default;
        if (src.Length < 3)
            return false;
        src[..3].CopyTo(result.Span);
        return true;
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryCopyTo(Span<float> dest, out int dwords)
    {
        // Writes three floats to the start of dest and sets dwords to 3; a destination shorter
        // than three gets nothing, and dwords stays 0.
        dwords = 0;
        if (dest.Length < 3)
            return false;
        Span.CopyTo(dest);
        dwords = 3;
        return true;
    }

    public static RgbColor2 Parse(string src, IFormatProvider? provider = null)
    {
        // A parse failure returns default, which is all zeros, instead of throwing.
        return !ColorParser.TryParse<RgbColor2, float>(src.AsSpan(), out RgbColor2 result, ",", provider) ? default : result;
    }

    public static bool TryParse(string src, IFormatProvider? provider, out RgbColor2 result)
    {
        // Returns the parser's success flag; the input is split on commas.
        return ColorParser.TryParse<RgbColor2, float>(src.AsSpan(), out result, ",", provider);
    }

    public static RgbColor2 Parse(ReadOnlySpan<char> src, IFormatProvider? provider = null)
    {
        return !ColorParser.TryParse<RgbColor2, float>(src, out RgbColor2 result, ",", provider) ? default : result;
    }

    public static bool TryParse(ReadOnlySpan<char> src, IFormatProvider? provider, out RgbColor2 result)
    {
        return ColorParser.TryParse<RgbColor2, float>(src, out result, ",", provider);
    }

    #endregion

    #region Interface members under the names this version gives them
    /// <summary>
    /// These explicit members forward to the public methods; ConvertToRgb is the complement done by
    /// VectorToHwb.
    /// </summary>
    static ColorSet IProvider2.Default => GetDescriptor();
    [UnscopedRef] ref Vector3 IVector3Tuple.Vector => ref Components;
    RgbColor IDescribedValue.Descriptor => Hwb;
    string IDescribedValue.Format(ColorFormat2 format, IFormatProvider provider) => ToString(format, provider);
    static void IVector3Factory<RgbColor2>.ConvertToRgb(Vector3 vector, out RgbColor color) => VectorToHwb(vector, out color);
    static RgbaColor IFactory2<RgbaColor, RgbColor2>.Create(RgbColor2 source) => ToRgba(source);
    static (float, float, float) IFactory2<(float, float, float), RgbColor2>.Create(RgbColor2 source) => (((IVector3Tuple)source).Vector.X, ((IVector3Tuple)source).Vector.Y, ((IVector3Tuple)source).Vector.Z);
    static bool IParser<RgbColor2, float>.TryFromSpan(ReadOnlySpan<float> text, out RgbColor2 result) => TryFromSpan(text, out result);
    /// <summary>
    /// The out value called index receives the count of floats written, 3 or 0.
    /// </summary>
    bool ISpanSearcher<float>.TryCopyTo(Span<float> span, out int index) => TryCopyTo(span, out index);
    #endregion
}
