using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Represents the CIE Luv <see cref="Color"/>.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
public struct ColorLuv : IPercentRange, IProvider2, ISplittable, IVector3Factory<ColorLuv>, IDescribedValue, IVector3Tuple,
    IColorChannels<float>, IBounded2, ISpanSearcher<float>, ITuple, IEquatable<ColorLuv>,
    IFactory2<RgbaColor, ColorLuv>, IFactory<RgbaColor, ColorLuv>,
    IFactory2<(float, float, float), ColorLuv>, IFactory<(float, float, float), ColorLuv>,
    IMinMaxValue<ColorLuv>, INamedTuple<ColorLuv, float>, IAddOps<ColorLuv, float>,
    IParser<ColorLuv, float>, IColorAdd<ColorLuv, float>, IParsable<ColorLuv>, ISpanParsable<ColorLuv>
{
    /// <summary>
    /// The <see cref="Color"/> space definition for CIE Luv <see cref="Color"/>.
    /// </summary>
    private static readonly ColorSet LuvDefinition = new(Stage2.Luv, IPercentRange.PercentRange,
        new CssLength(FeatureFlags.LuvU, FloatPair<float>.FromValueTuple((-83.08054f, 175.05258f)), null, 1f),
        new CssLength(FeatureFlags.LuvV, FloatPair<float>.FromValueTuple((-134.10939f, 107.41639f)), null, 1f));

    /// <summary>
    /// The offset that moves raw Luv values into the positive range.
    /// </summary>
    internal static readonly Vector3 LuvOffset = new(0f, 83.08054f, 134.10939f);

    /// <summary>
    /// The scale from raw Luv values to the unit range.
    /// </summary>
    internal static readonly Vector3 LuvScale = new(0.01f, 0.0038739701f, 0.0041403444f);

    /// <summary>
    /// The scale from the unit range back to raw Luv values.
    /// </summary>
    internal static readonly Vector3 XyzScale = new(100f, 258.13312f, 241.52579f);

    /// <summary>
    /// The three values of the CIE Luv color stored.
    /// </summary>
    [FieldOffset(0)]
    private Vector3 _luvValue;

    /// <summary>
    /// The L value of the CIE Luv color stored.
    /// </summary>
    [FieldOffset(0)]
    private float _l;

    /// <summary>
    /// The u of the CIE Luv color stored.
    /// </summary>
    [FieldOffset(4)]
    private float _u;

    /// <summary>
    /// The v of the CIE Luv color stored.
    /// </summary>
    [FieldOffset(8)]
    private float _v;

    /// <inheritdoc/>
    [SpecialName]
    public static ColorSet GetDescriptor() => LuvDefinition;

    /// <inheritdoc/>
    [SpecialName]
    public static ColorLuv Zero() => new(Vector3.Zero);

    /// <inheritdoc/>
    [SpecialName]
    public static ColorLuv One() => new(Vector3.One);

    /// <inheritdoc/>
    [UnscopedRef]
    public ref Vector3 Components => ref _luvValue;

    /// <inheritdoc cref="ColorLuv(Vector3)"/>
    /// <param name="l">The L value.</param>
    /// <param name="u">The u value.</param>
    /// <param name="v">The v value.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorLuv(float l, float u, float v) => _luvValue = new Vector3(l, u, v);

    /// <summary>
    /// Constructs a <see cref="ColorLuv"/> with a value.
    /// </summary>
    /// <param name="value">
    /// A vector with <see cref="Color"/> values where Vector.X contains the L value,
    /// Vector.Y contains the u value, and Vector.Z contains the v value.
    /// </param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorLuv(Vector3 value) => _luvValue = value;

    /// <inheritdoc/>
    public override string ToString() => ColorFormat2.Angle
        .Format<ColorLuv>(_l, _u, _v, null, null);

    /// <inheritdoc/>
    public string ToString(ColorFormat2 format, IFormatProvider formattable = null) => format
        .Format<ColorLuv>(_l, _u, _v, formattable, null);

    /// <summary>
    /// The XYZ <see cref="Color"/> of the <see cref="ColorLuv"/>.
    /// </summary>
    public RgbColor Xyz
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            LuvToXyzComponents(_l, _u, _v, out float x, out float y, out float z);
            return new(x, y, z);
        }
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorLuv FromTriple<T>(T value) where T : struct, IPoint3D
    {
        ColorLuv result;
        FromXyzVector(new(value.X, value.Y, value.Z), out result);
        return result;
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void RgbBytesToLuv(byte r, byte g, byte b, out float l, out float u, out float v)
    {
        // The raw Luv values come from bytes through XYZ, before any scaling.
        RgbBytesToLuvVector(r, g, b, out Vector3 value);

        // L in 0..100 becomes 0..1, so L = 50 gives 0.5.
        l = value.X * 0.01f;
        // This offset and scale must match LuvOffset and LuvScale. u in -83.08054..175.05258 maps
        // to 0..1, since 1/(83.08054+175.05258) is about 0.0038739701. For example, u = -83.08054
        // gives 0 and u = 175.05258 gives about 1.
        u = (value.Y + 83.08054f) * 0.0038739701f;
        // v in -134.10939..107.41639 maps to 0..1, since 241.52578 × 0.0041403444 is about 1.
        v = (value.Z + 134.10939f) * 0.0041403444f;
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void NormalizeLuv(float r, float g, float b, out float l, out float u, out float v)
    {
        ColorLuv result;
        // The result is already offset and scaled into the unit range by FromXyzVector.
        FromXyzVector(new(r, g, b), out result);

        float lVal, uVal, vVal;
        result.Deconstruct(out lVal, out uVal, out vVal);
        l = lVal;
        u = uVal;
        v = vVal;
    }

    /// <summary>
    /// Converts RGB <see cref="Color"/> into a scaled <see cref="ColorLuv"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void FromXyzVector(Vector3 value, out ColorLuv result)
    {
        // The order matters: first the offset makes u and v non-negative, then the scale maps each
        // channel to 0..1. LuvVectorToXyz undoes this in the reverse order.
        ToLuvVector(value, out Vector3 valueLuv);
        // LuvOffset.X is 0, so L is only scaled.
        valueLuv += LuvOffset;
        valueLuv *= LuvScale;
        // This reinterprets the vector as the struct and depends on _l, _u and _v overlaying X, Y
        // and Z.
        result = Unsafe.As<Vector3, ColorLuv>(ref valueLuv);
    }

    /// <summary>
    /// Converts RGB byte components into raw CIE Luv values.
    /// </summary>
    /// <param name="r">The red component to convert.</param>
    /// <param name="g">The green component to convert.</param>
    /// <param name="b">The blue component to convert.</param>
    /// <param name="luv">Contains the raw CIE Luv values after this method returns.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void RgbBytesToLuvVector(byte r, byte g, byte b, out Vector3 luv)
    {
        ColorConversions2.ToXyz(r, g, b, out Vector3 xyz);
        XyzToLuv(xyz, out luv);
    }

    /// <summary>
    /// Converts RGB <see cref="Color"/> into raw CIE Luv values.
    /// </summary>
    /// <param name="rgb">The RGB <see cref="Color"/> to convert.</param>
    /// <param name="luv">
    /// Contains the raw CIE Luv values after this method returns.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ToLuvVector(Vector3 rgb, out Vector3 luv)
    {
        ColorConversions2.ToXyz(rgb, out Vector3 xyz);
        XyzToLuv(xyz, out luv);
    }

    /// <summary>
    /// Converts XYZ values into raw CIE Luv values.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void XyzToLuv(Vector3 xyz, out Vector3 luv)
    {
        luv = default;
        // Below 0.008856452 the linear branch is used; 903.2963 × 0.008856452 is about 8, so both
        // branches meet near L = 8. Above it, L is 116·Y^(1/3) − 16, so Y = 1 gives L = 100.
        luv.X = xyz.Y <= 0.008856452f ? 903.2963f * xyz.Y : 116f * float.Pow(xyz.Y, 0.33333334f) - 16f;

        // u and v share this denominator X + 15Y + 3Z.
        float denominator = xyz.X + 15f * xyz.Y + 3f * xyz.Z;
        float u = denominator == 0f ? 0.19784051f : 4f * xyz.X / denominator;
        float v = denominator == 0f ? 0.46832314f : 9f * xyz.Y / denominator;
        // u and v are scaled by 13·L, so both become 0 when L is 0.
        float l13 = 13f * luv.X;

        // These two constants are also added back in LuvToXyz, so the two places must stay equal
        // for round trips to hold.
        luv.Y = l13 * (u - 0.19784051f);
        luv.Z = l13 * (v - 0.46832314f);
    }

    /// <summary>
    /// Converts CIE Luv <see cref="Color"/> into RGB <see cref="Color"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ToRgbBytes(float l, float u, float v, out byte r, out byte g, out byte b)
    {
        Vector3 color;
        color = default;
        LuvToXyzComponents(l, u, v, out color.X, out color.Y, out color.Z);
        // Channels are scaled to 0..255 and then cast, which truncates. For example, 0.999 × 255 =
        // 254.7 becomes 254.
        color *= byte.MaxValue;

        r = (byte)color.X;
        g = (byte)color.Y;
        b = (byte)color.Z;
    }

    /// <summary>
    /// Converts CIE Luv <see cref="Color"/> into XYZ components.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void LuvToXyzComponents(float l, float u, float v, out float red, out float green, out float blue)
    {
        // The inputs are the scaled unit-range values and are unscaled inside LuvVectorToXyz.
        LuvVectorToXyz(new Vector3(l, u, v), out RgbColor linear);

        float r, g, b;
        linear.GetFloats(out r, out g, out b);
        red = r;
        green = g;
        blue = b;
    }

    /// <summary>
    /// Converts scaled CIE Luv values into XYZ <see cref="Color"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void LuvVectorToXyz(Vector3 luv, out RgbColor linear)
    {
        // This undoes FromXyzVector in reverse: scale first, then remove the offset. XyzScale is
        // about 1/LuvScale per channel, for example 100 × 0.01 = 1.
        luv *= XyzScale;
        luv -= LuvOffset;

        LuvToXyz(luv, out Vector3 xyz);
        ColorConversions2.XyzToRgb(xyz, out linear);
    }

    /// <summary>
    /// Converts raw CIE Luv values into XYZ <see cref="Color"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void LuvVectorToXyzRaw(Vector3 luv, out RgbColor linear)
    {
        // This takes raw Luv values, with no offset or scale, unlike LuvVectorToXyz.
        LuvToXyz(luv, out Vector3 xyz);
        ColorConversions2.XyzToRgb(xyz, out linear);
    }

    /// <summary>
    /// Converts raw CIE Luv values into XYZ values.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static void LuvToXyz(Vector3 luv, out Vector3 xyz)
    {
        xyz = default;

        // 13·L is the divisor that recovers u and v from the raw u and v values.
        float component1 = 13f * luv.X;
        if (component1 == 0f)
        {
            return;
        }

        float component2 = luv.Y / component1 + 0.19784051f;
        float component3 = luv.Z / component1 + 0.46832314f;

        // The cutoff of 8 matches the forward threshold. 0.0011070565 is 1/903.2963, and
        // 0.00862069 is 1/116, so L = 100 gives Y = 1.
        if (luv.X <= 8f)
        {
            xyz.Y = luv.X * 0.0011070565f;
        }
        else
        {
            float value = (luv.X + 16f) * 0.00862069f;
            xyz.Y = value * value * value;
        }

        // X and Z are rebuilt from Y and the recovered u and v, sharing the divisor 4v.
        float num = 4f * component3;
        xyz.X = xyz.Y * (9f * component2 / num);
        xyz.Z = xyz.Y * ((12f - 3f * component2 - 20f * component3) / num);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object? obj) => obj is ColorLuv color && Equals(color);

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(ColorLuv other)
    {
        // Each channel is truncated after scaling by 65535, so differences below about 1/65535 in
        // the unit range compare equal.
        return
        ((int)(_l * 65535f)).Equals((int)(other._l * 65535f))
        &&
        ((int)(_u * 65535f)).Equals((int)(other._u * 65535f))
        &&
        ((int)(_v * 65535f)).Equals((int)(other._v * 65535f));
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode()
    {
        // This uses the same quantization as Equals, so equal values always hash equal.
        return (
            (int)(_l * 65535f) << 16 | (int)(_u * 65535f))
            ^ (int)(_v * 65535f) << 8;
    }

    /// <summary>
    /// Compares two <see cref="Color"/> values for equality.
    /// </summary>
    /// <param name="left">The first <see cref="Color"/>.</param>
    /// <param name="right">The second <see cref="Color"/>.</param>
    /// <returns><see langword="true"/> if <paramref name="left"/> is equal to
    /// the <paramref name="right"/> parameter;
    /// otherwise, <see langword="false"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsEqual(ColorLuv left, ColorLuv right) => left.Equals(right);

    /// <summary>
    /// Compares two <see cref="Color"/> values for inequality.
    /// </summary>
    /// <param name="left">The first <see cref="Color"/>.</param>
    /// <param name="right">The second <see cref="Color"/>.</param>
    /// <returns><see langword="true"/> if <paramref name="left"/> is unequal to
    /// the <paramref name="right"/> parameter;
    /// otherwise, <see langword="false"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsNotEqual(ColorLuv left, ColorLuv right) => !left.Equals(right);

    /// <summary>
    /// Averages two <see cref="ColorLuv"/> <see cref="Color"/>s.
    /// </summary>
    /// <param name="left">The first <see cref="Color"/>.</param>
    /// <param name="right">The second <see cref="Color"/>.</param>
    /// <returns>The <see cref="Color"/> halfway between both.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorLuv Midpoint(ColorLuv left, ColorLuv right)
    {
        return new(
            (left._l + right._l) * 0.5f,
            (left._u + right._u) * 0.5f,
            (left._v + right._v) * 0.5f);
    }

    /// <summary>
    /// Converts <see cref="RgbaColor"/> <see cref="Color"/> into
    /// <see cref="ColorLuv"/> <see cref="Color"/>.
    /// </summary>
    /// <param name="value">The original <see cref="Color"/> in RGB format.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorLuv FromVector4(RgbaColor value)
    {
        Vector3 result;
        result = default;

        // The RGB floats are expected in 0..1, and alpha is dropped.
        NormalizeLuv(value.RValue, value.GValue, value.BValue, out result.X, out result.Y, out result.Z);

        return new(result);
    }

    /// <summary>
    /// Converts <see cref="ColorLuv"/> into <see cref="RgbaColor"/> <see cref="Color"/>.
    /// </summary>
    /// <param name="value">The original <see cref="Color"/> in CIE Luv.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbaColor ToVector4(ColorLuv value)
    {
        Vector3 result;
        result = default;
        // The stored values are unit-scaled and are unscaled during conversion. Alpha is fixed at
        // 1.
        LuvToXyzComponents(value._l, value._u, value._v, out result.X, out result.Y, out result.Z);
        return new(result, 1f);
    }

    /// <summary>
    /// Converts XYZ <see cref="Color"/> into <see cref="ColorLuv"/>.
    /// </summary>
    /// <param name="value">The original <see cref="Color"/>.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorLuv FromXyz(RgbColor value) => FromTriple<RgbColor>(value);

    /// <summary>
    /// Converts a <see cref="Color"/> into <see cref="ColorLuv"/>.
    /// </summary>
    /// <param name="value">The original <see cref="Color"/>.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorLuv FromColor(Color value)
    {
        Vector3 result;
        result = default;
        // The bytes go through RgbBytesToLuv, so the result uses the same unit scaling as
        // FromXyzVector. The alpha of the Color is ignored.
        RgbBytesToLuv(value.R, value.G, value.B, out result.X, out result.Y, out result.Z);
        return new(result);
    }

    /// <summary>
    /// Converts a <see cref="ColorLuv"/> into an opaque <see cref="Color"/>.
    /// </summary>
    /// <param name="value">The original <see cref="Color"/> in CIE Luv.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Color ToColor(ColorLuv value)
    {
        ToRgbBytes(value._l, value._u, value._v, out byte r, out byte g, out byte b);
        // Alpha is always 255.
        return Color.FromArgb(255, r, g, b);
    }

    /// <summary>
    /// Deconstructs the <see cref="ColorLuv"/> into its values.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Deconstruct(out float l, out float u, out float v)
    {
        l = _l;
        u = _u;
        v = _v;
    }

    /// <summary>
    /// Compares a <see cref="ColorLuv"/> with an XYZ <see cref="Color"/> for equality.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsEqualToXyz(ColorLuv left, RgbColor right) => RgbColor.IsEqual(left.Xyz, right);

    /// <summary>
    /// Compares a <see cref="ColorLuv"/> with an XYZ <see cref="Color"/> for inequality.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsNotEqualToXyz(ColorLuv left, RgbColor right) => RgbColor.IsNotEqual(left.Xyz, right);

    /// <summary>
    /// Converts a tuple to a <see cref="ColorLuv"/>.
    /// </summary>
    /// <param name="tuple">The tuple value.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorLuv FromTuple((float l, float u, float v) tuple)
    {
        return new(tuple.l, tuple.u, tuple.v);
    }

    /// <summary>
    /// Converts a <see cref="ColorLuv"/> color to a tuple.
    /// </summary>
    /// <param name="color">The color value.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static (float l, float u, float v) ToTuple(ColorLuv color)
    {
        return new(color._l, color._u, color._v);
    }

    /// <summary>
    /// The three values of the <see cref="ColorLuv"/> as a span.
    /// </summary>
    [UnscopedRef]
    public unsafe Span<float> Channels
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => MemoryMarshal.CreateSpan(ref Unsafe.As<Vector3, float>(ref _luvValue), 3);
    }

    /// <summary>
    /// Reads a <see cref="ColorLuv"/> from the first three values of a span.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool TryFromSpan(ReadOnlySpan<float> values, out ColorLuv result)
    {
        result = default;
        if (values.Length < 3)
        {
            return false;
        }

        // Only the first three values are copied. On a short span the result stays zero.
        values.Slice(0, 3).CopyTo(result.Channels);
        return true;
    }

    /// <summary>
    /// Writes the three values of the <see cref="ColorLuv"/> into a span.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryCopyTo(Span<float> destination, out int written)
    {
        written = 0;
        if (destination.Length < 3)
        {
            return false;
        }

        Channels.CopyTo(destination);
        written = 3;
        return true;
    }

    /// <inheritdoc/>
    public static ColorLuv Parse(string text, IFormatProvider provider = null)
    {
        // The value separator is ",". On failure this returns default (all zero) and does not
        // throw.
        if (!ColorParser.TryParse<ColorLuv, float>(text.AsSpan(), out ColorLuv result, ",", provider, default, default, default, 0f))
        {
            return default;
        }

        return result;
    }

    /// <inheritdoc/>
    public static bool TryParse(string text, IFormatProvider provider, out ColorLuv result)
    {
        return ColorParser.TryParse<ColorLuv, float>(text.AsSpan(), out result, ",", provider, default, default, default, 0f);
    }

    /// <inheritdoc/>
    public static ColorLuv Parse(ReadOnlySpan<char> text, IFormatProvider provider = null)
    {
        // This is the span overload and returns default on failure, like the string Parse.
        if (!ColorParser.TryParse<ColorLuv, float>(text, out ColorLuv result, ",", provider, default, default, default, 0f))
        {
            return default;
        }

        return result;
    }

    /// <inheritdoc/>
    public static bool TryParse(ReadOnlySpan<char> text, IFormatProvider provider, out ColorLuv result)
    {
        return ColorParser.TryParse<ColorLuv, float>(text, out result, ",", provider, default, default, default, 0f);
    }

    #region Interface members under the names this version gives them
    static ColorSet IProvider2.Default => GetDescriptor();
    static ColorLuv IMinMaxValue<ColorLuv>.MinValue => Zero();
    static ColorLuv IMinMaxValue<ColorLuv>.MaxValue => One();
    [UnscopedRef] ref Vector3 IVector3Tuple.Vector => ref Components;
    RgbColor IDescribedValue.Descriptor => Xyz;
    string IDescribedValue.Format(ColorFormat2 format, IFormatProvider provider) => ToString(format, provider);
    static void IVector3Factory<ColorLuv>.ConvertToRgb(Vector3 vector, out RgbColor color) => LuvVectorToXyz(vector, out color);
    static RgbaColor IFactory2<RgbaColor, ColorLuv>.Create(ColorLuv source) => ToVector4(source);
    static (float, float, float) IFactory2<(float, float, float), ColorLuv>.Create(ColorLuv source) => (((IVector3Tuple)source).Vector.X, ((IVector3Tuple)source).Vector.Y, ((IVector3Tuple)source).Vector.Z);
    static bool IParser<ColorLuv, float>.TryFromSpan(ReadOnlySpan<float> text, out ColorLuv result) => TryFromSpan(text, out result);
    bool ISpanSearcher<float>.TryCopyTo(Span<float> span, out int index) => TryCopyTo(span, out index);
    #endregion
}
