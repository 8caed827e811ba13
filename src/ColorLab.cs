using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Represents the Lab <see cref="Color"/>.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
public struct ColorLab : IProvider2, ISplittable, IVector3Factory<ColorLab>, IDescribedValue, IVector3Tuple,
    IColorChannels<float>, IBounded2, ISpanSearcher<float>, ITuple, IEquatable<ColorLab>,
    IFactory2<RgbaColor, ColorLab>, IFactory<RgbaColor, ColorLab>,
    IFactory2<(float, float, float), ColorLab>, IFactory<(float, float, float), ColorLab>,
    IMinMaxValue<ColorLab>, INamedTuple<ColorLab, float>, IAddOps<ColorLab, float>,
    IParser<ColorLab, float>, IColorAdd<ColorLab, float>, IParsable<ColorLab>, ISpanParsable<ColorLab>
{
    /// <summary>
    /// The <see cref="Color"/> space definition for Lab <see cref="Color"/>.
    /// </summary>
    private static readonly ColorSet LabDefinition = new(Stage2.ColorLab,
        new CssLength(FeatureFlags.LabL, null, "%", 1f),
        new CssLength(FeatureFlags.LabA, null, "%", 1f),
        new CssLength(FeatureFlags.LabB, null, "%", 1f));

    /// <summary>
    /// The <see cref="Matrix3x3"/> transform from XYZ <see cref="Color"/> to Lab.
    /// </summary>
    public static readonly Matrix3x3 ForwardMatrix = new(
        0.400200f, 0.707600f, -0.080800f,
        -0.226300f, 1.165300f, 0.045700f,
        0, 0, 0.918200f);

    /// <summary>
    /// The <see cref="Matrix3x3"/> transform from Lab to XYZ <see cref="Color"/>.
    /// </summary>
    public static readonly Matrix3x3 InverseMatrix = new(
        1.86006650f, -1.12948000f, 0.21989828f,
        0.36122290f, 0.63880426f, -0.0000071269483f,
        0.00000000f, 0.00000000f, 1.08908740f);

    /// <summary>
    /// The three values of the Lab color stored.
    /// </summary>
    [FieldOffset(0)]
    private Vector3 _labValue;

    /// <summary>
    /// The L value of the Lab color stored.
    /// </summary>
    [FieldOffset(0)]
    private float _l;

    /// <summary>
    /// The a of the Lab color stored.
    /// </summary>
    [FieldOffset(4)]
    private float _a;

    /// <summary>
    /// The b of the Lab color stored.
    /// </summary>
    [FieldOffset(8)]
    private float _b;

    /// <inheritdoc/>
    [SpecialName]
    public static ColorSet GetDescriptor() => LabDefinition;

    /// <inheritdoc/>
    [SpecialName]
    public static ColorLab Zero() => new(Vector3.Zero);

    /// <inheritdoc/>
    [SpecialName]
    public static ColorLab One() => new(Vector3.One);

    /// <inheritdoc/>
    [UnscopedRef]
    public ref Vector3 Components => ref _labValue;

    /// <inheritdoc cref="ColorLab(Vector3)"/>
    /// <param name="l">The L value.</param>
    /// <param name="a">The A value.</param>
    /// <param name="b">The B value.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorLab(float l, float a, float b) => _labValue = new Vector3(l, a, b);

    /// <summary>
    /// Constructs a <see cref="ColorLab"/> with a value.
    /// </summary>
    /// <param name="value">
    /// A vector with <see cref="Color"/> values where Vector.X contains the L value,
    /// Vector.Y contains the A value, and Vector.Z contains the B value.
    /// </param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorLab(Vector3 value) => _labValue = value;

    /// <summary>
    /// The L value of the <see cref="ColorLab"/>.
    /// </summary>
    public float ChannelX => _l;

    /// <summary>
    /// The A value of the <see cref="ColorLab"/>.
    /// </summary>
    public float ChannelY => _a;

    /// <summary>
    /// The B value of the <see cref="ColorLab"/>.
    /// </summary>
    public float ChannelZ => _b;

    /// <inheritdoc/>
    public override string ToString() => ColorFormat2.Angle.Format<ColorLab>(_l, _a, _b, null, null);

    /// <inheritdoc/>
    public string ToString(ColorFormat2 format, IFormatProvider formattable = null) => format
        .Format<ColorLab>(_l, _a, _b, formattable, null);

    /// <summary>
    /// The XYZ <see cref="Color"/> of the <see cref="ColorLab"/>.
    /// </summary>
    public RgbColor Xyz
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // Each read of Xyz runs the full inverse transform; the result is not cached.
            ToXyzComponents(_l, _a, _b, out float x, out float y, out float z);
            return new(x, y, z);
        }
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorLab FromTriple<T>(T value) where T : struct, IPoint3D
    {
        ColorLab result;
        // The source values are handed to FromXyzVector as they are.
        FromXyzVector(new(value.X, value.Y, value.Z), out result);
        return result;
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void RgbBytesToUnit(byte r, byte g, byte b, out float l, out float a, out float b_1)
    {
        // 0.003921569 is about 1/255, so each byte maps into 0..1 (255 gives about 1.0, 128 gives
        // about 0.502) before the shared float path runs.
        Normalize(r * 0.003921569f, g * 0.003921569f, b * 0.003921569f, out l, out a, out b_1);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void Normalize(float r, float g, float b, out float l, out float a, out float bit)
    {
        // The RGB triple goes through XYZ and the forward matrix, and the result is split back
        // into three outputs.
        ColorLab result;
        FromXyzVector(new(r, g, b), out result);
        ColorLab lab = result;

        float lVal, aVal, bVal;
        lab.Deconstruct(out lVal, out aVal, out bVal);
        l = lVal;
        a = aVal;
        bit = bVal;
    }

    /// <summary>
    /// Converts RGB <see cref="Color"/> into Lab <see cref="Color"/>.
    /// </summary>
    /// <param name="linear">The RGB <see cref="Color"/> to convert.</param>
    /// <param name="lab">
    /// Contains the converted Lab <see cref="Color"/> after this method returns.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void FromXyzVector(Vector3 linear, out ColorLab lab)
    {
        // The input is treated as RGB and turned into XYZ first; the forward matrix expects XYZ,
        // not RGB.
        ColorConversions2.ToXyz(linear, out Vector3 xyz);

        // The matrix output is stored as raw Lab channels with no offset or scaling, unlike the
        // Luv type.
        Vector3 labValue = Matrix3x3.TransformVector(ForwardMatrix, xyz);
        // This reinterprets the 12-byte vector as the struct. It depends on the explicit layout,
        // where _l, _a and _b overlay X, Y and Z of _labValue.
        lab = Unsafe.As<Vector3, ColorLab>(ref labValue);
    }

    /// <summary>
    /// Converts Lab <see cref="Color"/> into RGB <see cref="Color"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ToRgbBytes(float l, float a, float b, out byte r, out byte g, out byte bit)
    {
        Vector3 color = new(l, a, b);
        // The inverse matrix runs first, and the byte conversion then works on the resulting XYZ
        // values.
        ColorConversions2.XyzToRgb(Matrix3x3.TransformVector(InverseMatrix, color), out r, out g, out bit);
    }

    /// <summary>
    /// Converts Lab <see cref="Color"/> into XYZ components.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ToXyzComponents(float l, float a, float b, out float red, out float green, out float blue)
    {
        RgbColor linear;
        // This is the inverse of FromXyzVector: the inverse matrix gives XYZ, which is then turned
        // into linear RGB.
        ToXyzVector(new Vector3(l, a, b), out linear);

        float r, g, b_1;
        linear.GetFloats(out r, out g, out b_1);
        red = r;
        green = g;
        blue = b_1;
    }

    /// <summary>
    /// Converts Lab <see cref="Color"/> into XYZ <see cref="Color"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ToXyzVector(Vector3 lab, out RgbColor linear)
    {
        // InverseMatrix must stay the inverse of ForwardMatrix, or round trips through Lab drift.
        ColorConversions2.XyzToRgb(Matrix3x3.TransformVector(InverseMatrix, lab), out linear);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object? obj) => obj is ColorLab color && Equals(color);

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(ColorLab other)
    {
        // Each channel is scaled by 65535 and truncated, so values closer than about 1/65535 can
        // compare equal. For example, 0.5 and 0.500001 both give 32767. Channels are compared in
        // L, b, a order, and any order gives the same result.
        return
        ((int)(_l * 65535f)).Equals((int)(other._l * 65535f))
        &&
        ((int)(_b * 65535f)).Equals((int)(other._b * 65535f))
        &&
        ((int)(_a * 65535f)).Equals((int)(other._a * 65535f));
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode()
    {
        // This uses the same 65535 quantization as Equals, so values that compare equal always
        // hash equal. The shifts mix L, b and a into one int, and collisions are allowed.
        return ((int)(_l * 65535f) << 16 | (int)(_b * 65535f))
            ^ (int)(_a * 65535f) << 8;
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
    public static bool IsEqual(ColorLab left, ColorLab right) => left.Equals(right);

    /// <summary>
    /// Compares two <see cref="Color"/> values for inequality.
    /// </summary>
    /// <param name="left">The first <see cref="Color"/>.</param>
    /// <param name="right">The second <see cref="Color"/>.</param>
    /// <returns><see langword="true"/> if <paramref name="left"/> is unequal to
    /// the <paramref name="right"/> parameter;
    /// otherwise, <see langword="false"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsNotEqual(ColorLab left, ColorLab right) => !left.Equals(right);

    /// <summary>
    /// Averages two <see cref="ColorLab"/> <see cref="Color"/>s.
    /// </summary>
    /// <param name="x">The first <see cref="Color"/>.</param>
    /// <param name="y">The second <see cref="Color"/>.</param>
    /// <returns>The <see cref="Color"/> halfway between both.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorLab Midpoint(ColorLab x, ColorLab y)
    {
        // The average is taken per channel on the stored values, with no conversion through
        // another space.
        return new(
            (x._l + y._l) * 0.5f,
            (x._a + y._a) * 0.5f,
            (x._b + y._b) * 0.5f);
    }

    /// <summary>
    /// Converts <see cref="RgbaColor"/> <see cref="Color"/> into
    /// <see cref="ColorLab"/> <see cref="Color"/>.
    /// </summary>
    /// <param name="value">The original <see cref="Color"/> in RGB format.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorLab FromVector4(RgbaColor value)
    {
        Vector3 result;
        result = default;

        // The floats of RgbaColor go straight into Normalize, which expects RGB in 0..1. Alpha is
        // dropped.
        Normalize(
            value.RValue,
            value.GValue,
            value.BValue,
            out result.X,
            out result.Y,
            out result.Z);

        return new(result);
    }

    /// <summary>
    /// Converts XYZ <see cref="Color"/> into <see cref="ColorLab"/>.
    /// </summary>
    /// <param name="value">The original <see cref="Color"/>.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorLab FromXyz(RgbColor value) => FromTriple<RgbColor>(value);

    /// <summary>
    /// Converts <see cref="ColorLab"/> into <see cref="RgbaColor"/> <see cref="Color"/>.
    /// </summary>
    /// <param name="value">The original <see cref="Color"/> in Lab.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbaColor ToVector4(ColorLab value)
    {
        Vector3 result;
        result = default;
        // The output fields of a default-initialised vector are filled directly, and alpha is
        // always set to 1.
        ToXyzComponents(value._l, value._a, value._b, out result.X, out result.Y, out result.Z);
        return new(result, 1f);
    }

    /// <summary>
    /// Converts a <see cref="Color"/> into <see cref="ColorLab"/>.
    /// </summary>
    /// <param name="value">The original <see cref="Color"/>.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorLab FromColor(Color value)
    {
        Vector3 result;
        result = default;
        // Only R, G and B are read from the Color, so its alpha is ignored.
        RgbBytesToUnit(value.R, value.G, value.B, out result.X, out result.Y, out result.Z);
        return new(result);
    }

    /// <summary>
    /// Converts a <see cref="ColorLab"/> into an opaque <see cref="Color"/>.
    /// </summary>
    /// <param name="value">The original <see cref="Color"/> in Lab.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Color ToColor(ColorLab value)
    {
        ToRgbBytes(value._l, value._a, value._b, out byte r, out byte g, out byte b);
        // Alpha is always 255, because Lab carries no transparency.
        return Color.FromArgb(255, r, g, b);
    }

    /// <summary>
    /// Deconstructs the <see cref="ColorLab"/> into its values.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Deconstruct(out float l, out float a, out float b)
    {
        l = _l;
        a = _a;
        b = _b;
    }

    /// <summary>
    /// Compares a <see cref="ColorLab"/> with an XYZ <see cref="Color"/> for equality.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsEqualToXyz(ColorLab left, RgbColor right) => RgbColor.IsEqual(left.Xyz, right);

    /// <summary>
    /// Compares a <see cref="ColorLab"/> with an XYZ <see cref="Color"/> for inequality.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsNotEqualToXyz(ColorLab left, RgbColor right) => RgbColor.IsNotEqual(left.Xyz, right);

    /// <summary>
    /// Converts a tuple to a <see cref="ColorLab"/>.
    /// </summary>
    /// <param name="tuple">The tuple value.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorLab FromTuple((float l, float a, float b) tuple)
    {
        return new(tuple.l, tuple.a, tuple.b);
    }

    /// <summary>
    /// Converts a <see cref="ColorLab"/> color to a tuple.
    /// </summary>
    /// <param name="color">The color value.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static (float l, float a, float b) ToTuple(ColorLab color)
    {
        return new(color._l, color._a, color._b);
    }

    /// <summary>
    /// The three values of the <see cref="ColorLab"/> as a span.
    /// </summary>
    [UnscopedRef]
    public unsafe Span<float> Channels
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => MemoryMarshal.CreateSpan(ref _labValue.X, 3);
    }

    /// <summary>
    /// Reads a <see cref="ColorLab"/> from the first three values of a span.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool TryFromSpan(ReadOnlySpan<float> values, out ColorLab result)
    {
        // result stays zero when the span holds fewer than 3 values.
        result = default;
        if (values.Length < 3)
        {
            return false;
        }

        // Only the first three values are read; anything after them is ignored.
        values.Slice(0, 3).CopyTo(result.Channels);
        return true;
    }

    /// <summary>
    /// Writes the three values of the <see cref="ColorLab"/> into a span.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryCopyTo(Span<float> destination, out int written)
    {
        // written is 0 on failure, and nothing is copied.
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
    public static ColorLab Parse(string text, IFormatProvider provider = null)
    {
        // The value separator is ",". On failure this returns default (all zero) and does not
        // throw, so a zero colour cannot be told apart from bad text.
        if (!ColorParser.TryParse<ColorLab, float>(text.AsSpan(), out ColorLab result, ",", provider, default, default, default, 0f))
        {
            return default;
        }

        return result;
    }

    /// <inheritdoc/>
    public static bool TryParse(string text, IFormatProvider provider, out ColorLab result)
    {
        // This uses the same separator and defaults as Parse, so both accept the same text.
        return ColorParser.TryParse<ColorLab, float>(text.AsSpan(), out result, ",", provider, default, default, default, 0f);
    }

    /// <inheritdoc/>
    public static ColorLab Parse(ReadOnlySpan<char> text, IFormatProvider provider = null)
    {
        // This is the span overload and follows the same rules as the string Parse, including
        // returning default on failure.
        if (!ColorParser.TryParse<ColorLab, float>(text, out ColorLab result, ",", provider, default, default, default, 0f))
        {
            return default;
        }

        return result;
    }

    /// <inheritdoc/>
    public static bool TryParse(ReadOnlySpan<char> text, IFormatProvider provider, out ColorLab result)
    {
        // This is the span overload of TryParse and uses the same separator and defaults.
        return ColorParser.TryParse<ColorLab, float>(text, out result, ",", provider, default, default, default, 0f);
    }

    #region Interface members under the names this version gives them
    static ColorSet IProvider2.Default => GetDescriptor();
    static ColorLab IMinMaxValue<ColorLab>.MinValue => Zero();
    static ColorLab IMinMaxValue<ColorLab>.MaxValue => One();
    [UnscopedRef] ref Vector3 IVector3Tuple.Vector => ref Components;
    RgbColor IDescribedValue.Descriptor => Xyz;
    string IDescribedValue.Format(ColorFormat2 format, IFormatProvider provider) => ToString(format, provider);
    static void IVector3Factory<ColorLab>.ConvertToRgb(Vector3 vector, out RgbColor color) => ToXyzVector(vector, out color);
    static RgbaColor IFactory2<RgbaColor, ColorLab>.Create(ColorLab source) => ToVector4(source);
    static (float, float, float) IFactory2<(float, float, float), ColorLab>.Create(ColorLab source) => (((IVector3Tuple)source).Vector.X, ((IVector3Tuple)source).Vector.Y, ((IVector3Tuple)source).Vector.Z);
    static bool IParser<ColorLab, float>.TryFromSpan(ReadOnlySpan<float> text, out ColorLab result) => TryFromSpan(text, out result);
    bool ISpanSearcher<float>.TryCopyTo(Span<float> span, out int index) => TryCopyTo(span, out index);
    #endregion
}
