/*
 * Two value types hold a color as three floats in a luma-plus-two-difference space and convert it
 * to and from RGB. Going in, an RGB vector is multiplied by a static forward matrix and shifted by
 * a static offset. ScaledColorCoordinates also multiplies it by a per-channel scale, and the
 * result is then reinterpreted in place as the struct. Going out, the steps run in reverse through
 * an inverse matrix, and the result is clamped to 0..1 before becoming an RgbColor. Byte,
 * System.Drawing.Color, RgbaColor, tuple, span and text forms all route through these paths, and
 * equality and hashing compare components quantized to steps of 1/65535.
 */
using System.Diagnostics.CodeAnalysis;
using System;
using System.Drawing;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
#pragma warning disable CS8500
#pragma warning disable CA1051
#pragma warning disable CS0282
#pragma warning disable IDE1006
#pragma warning disable CS1591
#pragma warning disable CS8601
#pragma warning disable CS8625

[StructLayout(LayoutKind.Explicit)]
public partial struct ColorCoordinates : IPercentUnit, IProvider2, ISplittable, IVector3Factory<ColorCoordinates>,
    IDescribedValue, IVector3Tuple, IColorChannels<float>, IBounded2, ISpanSearcher<float>, ITuple,
    IEquatable<ColorCoordinates>, IFactory2<RgbaColor, ColorCoordinates>, IFactory<RgbaColor, ColorCoordinates>,
    IFactory2<(float, float, float), ColorCoordinates>, IFactory<(float, float, float), ColorCoordinates>,
    IMinMaxValue<ColorCoordinates>, INamedTuple<ColorCoordinates, float>, IAddOps<ColorCoordinates, float>,
    IParser<ColorCoordinates, float>, IColorAdd<ColorCoordinates, float>, IParsable<ColorCoordinates>,
    ISpanParsable<ColorCoordinates>
{
    /// <summary>
    /// The Vector3 and the three floats share the same 12 bytes, so writing data sets x, y and z
    /// and vice versa; ComponentSpan and the Unsafe reinterpret casts rely on x at offset 0, y at 4
    /// and z at 8.
    /// </summary>
    [FieldOffset(0)] private Vector3 data;
    [FieldOffset(0)] private float x;
    [FieldOffset(4)] private float y;
    [FieldOffset(8)] private float z;

    /// <summary>
    /// Declares the second and third channels with a range of -0.5 to 0.5; stored values sit at 0
    /// to 1 because offset adds 0.5 to them.
    /// </summary>
    private static readonly ColorSet descriptor = new(Stage2.YCbCr, IPercentUnit.PercentUnit,
        new CssLength(FeatureFlags.Cb, FloatPair<float>.FromValueTuple((-0.5f, 0.5f)), null, 1f),
        new CssLength(FeatureFlags.Cr, FloatPair<float>.FromValueTuple((-0.5f, 0.5f)), null, 1f));

    /// <summary>
    /// Added after the forward transform and subtracted before the inverse one; the first component
    /// gets no shift, so a stored (y, 0.5, 0.5) means zero in both difference channels.
    /// </summary>
    private static readonly Vector3 offset = new(0, 0.5f, 0.5f);

    /// <summary>
    /// The second and third vectors each sum to about zero (-0.16877471 - 0.3312253 + 0.5 and 0.5 -
    /// 0.41834262 - 0.081657395), so a dot product with equal r, g and b yields about zero there,
    /// and after the offset gray is stored as 0.5 in both.
    /// </summary>
    private static readonly Matrix3x3 forward = new(Rec601Luma.Weights,
        new Vector3(-0.16877471f, -0.3312253f, 0.5f),
        new Vector3(0.5f, -0.41834262f, -0.081657395f));

    /// <summary>
    /// Applied by ToClampedRgb to the offset-free vector; its output is clamped per channel to
    /// 0..1, so stored values outside the RGB gamut come back pinned to those bounds.
    /// </summary>
    private static readonly Matrix3x3 inverse = new(1f, 0f, 1.4022f, 1f, -0.34568614f, -0.7144862f, 1f, 1.771f, 0f);

    /// <summary>
    /// Returns the same static descriptor instance on every call; IProvider2.Default forwards here.
    /// </summary>
    public static ColorSet Descriptor4() => descriptor;
    /// <summary>
    /// Zero and One are the all-zero and all-one stored vectors and serve as MinValue and MaxValue;
    /// Zero read back through ToClampedRgb means a first component of 0 with both others at -0.5
    /// once the offset is removed.
    /// </summary>
    public static ColorCoordinates Zero() => new(Vector3.Zero);
    public static ColorCoordinates One() => new(Vector3.One);

    public static Matrix3x3 ForwardMatrix => forward;
    public static Matrix3x3 InverseMatrix => inverse;

    /// <summary>
    /// The constructor writes only data; SkipInit marks the overlapping x, y and z as assigned so
    /// the struct's definite-assignment rule is met without extra stores that data would overwrite
    /// anyway.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorCoordinates(float first, float second, float third)
    {
        Unsafe.SkipInit(out x);
        Unsafe.SkipInit(out y);
        Unsafe.SkipInit(out z);
        data = new Vector3(first, second, third);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorCoordinates(Vector3 vector)
    {
        Unsafe.SkipInit(out x);
        Unsafe.SkipInit(out y);
        Unsafe.SkipInit(out z);
        data = vector;
    }

    /// <summary>
    /// Returns the stored first component as is, with no conversion.
    /// </summary>
    public float FirstComponentValue => x;

    /// <summary>
    /// Formats the raw stored components, not RGB values, with no format provider.
    /// </summary>
    public override string ToString()
        => ColorFormat2.Angle.Format<ColorCoordinates>(x, y, z, null, null);
    public string ToString(ColorFormat2 format, IFormatProvider? provider = null)
        => format.Format<ColorCoordinates>(x, y, z, provider, null);

    /// <summary>
    /// Each read recomputes RGB through ToClampedRgb, so the result is clamped to 0..1 and distinct
    /// out-of-gamut values can yield the same color.
    /// </summary>
    public RgbColor Rgb
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            ToRgbComponents(x, y, z, out float r, out float g, out float b);

            return new RgbColor(r, g, b);
        }
    }

    /// <summary>
    /// Reads X, Y and Z of any IPoint3D value as r, g and b and runs them through the forward path;
    /// FromRgb uses this with RgbColor.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorCoordinates FromStruct<T>(T value) where T : struct, IPoint3D
    {
        ConvertFromVector(new Vector3(value.X, value.Y, value.Z), out var result);

        return result;
    }

    /// <summary>
    /// Scales each byte by 0.003921569 before the forward transform, so 255 becomes about 1.0 and
    /// 128 about 0.502.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void BytesToComponents(byte r, byte g, byte b, out float first, out float second, out float third)
        => ComponentsToLinear(r * 0.003921569f, g * 0.003921569f, b * 0.003921569f, out first, out second, out third);

    /// <summary>
    /// Applies only the forward matrix and offset through ConvertFromVector, then splits the result
    /// into three floats; no per-channel curve is applied to r, g or b.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ComponentsToLinear(float r, float g, float b, out float first, out float second, out float third)
    {
        ConvertFromVector(new Vector3(r, g, b), out var value);
        value.Deconstruct(out first, out second, out third);
    }

    /// <summary>
    /// The single forward step every RGB-to-struct conversion in this type ends in; nothing clamps
    /// the input, so values outside 0..1 pass straight through the matrix.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ConvertFromVector(Vector3 rgb, out ColorCoordinates value)
    {
        var vec3 = Matrix3x3.TransformVector(ForwardMatrix, rgb) + offset;
        // Reinterprets the local vector's bytes as the struct instead of calling a constructor,
        // which works because the struct is exactly the overlaid Vector3 at offset 0.
        value = Unsafe.As<Vector3, ColorCoordinates>(ref vec3);
    }

    /// <summary>
    /// Conversion to clamped RGB comes first, so every channel is in 0..1 before scaling to bytes.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ToBytes(float first, float second, float third, out byte r, out byte g, out byte b)
    {
        Vector3 vec3 = default;
        ToRgbComponents(first, second, third, out vec3.X, out vec3.Y, out vec3.Z);
        // The byte casts that follow truncate rather than round: 0.5 becomes 127.5 and then 127,
        // and only an exact 1.0 reaches 255.
        vec3 *= 255;

        r = (byte)vec3.X;
        g = (byte)vec3.Y;
        b = (byte)vec3.Z;
    }

    /// <summary>
    /// Wraps ToClampedRgb for callers that want three separate floats.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ToRgbComponents(float first, float second, float third, out float r, out float g, out float b)
    {
        ToClampedRgb(new Vector3(first, second, third), out var rgb);
        rgb.GetFloats(out r, out g, out b);
    }

    /// <summary>
    /// Inverse path: remove the offset, apply the inverse matrix, clamp each channel to 0..1;
    /// IVector3Factory.ConvertToRgb also lands here, so vectors passed there must already be in
    /// stored, offset form.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ToClampedRgb(Vector3 value, out RgbColor rgb)
    {
        value -= offset;

        // Unsafe.BitCast reinterprets the clamped Vector3 as an RgbColor without a field-by-field
        // copy and requires both types to have the same size.
        rgb = Unsafe.BitCast<Vector3, RgbColor>(
            Vector3.Clamp(Matrix3x3.TransformVector(InverseMatrix, value), Vector3.Zero, Vector3.One));
    }

    /// <summary>
    /// Any object that is not a ColorCoordinates, null included, compares unequal.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object? obj)
        => obj is ColorCoordinates value && Equals(value);

    /// <summary>
    /// Each component is multiplied by 65535 and truncated to int, and all three integers must
    /// match; 0.5 and 0.500001 both give 32767 and are equal, while values straddling a step
    /// boundary differ however close they are, and small negatives and small positives both
    /// truncate to 0.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(ColorCoordinates value)
        => ((int)(x * ushort.MaxValue)).Equals((int)(value.x * ushort.MaxValue))
           && ((int)(z * ushort.MaxValue)).Equals((int)(value.z * ushort.MaxValue))
           && ((int)(y * ushort.MaxValue)).Equals((int)(value.y * ushort.MaxValue));

    /// <summary>
    /// Uses the same quantized integers as Equals, so equal values hash alike; x shifted left 16 is
    /// ORed with z, then y shifted left 8 is XORed in.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode()
        => ((int)(x * ushort.MaxValue) << 16 | (int)(z * ushort.MaxValue)) ^ (int)(y * ushort.MaxValue) << 8;

    /// <summary>
    /// Static forms of Equals, sharing its quantized comparison.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsEqual(ColorCoordinates left, ColorCoordinates right) => left.Equals(right);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsNotEqual(ColorCoordinates left, ColorCoordinates right) => !left.Equals(right);

    /// <summary>
    /// Averages stored components directly, so the midpoint is taken in this space, not in RGB.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorCoordinates Average(ColorCoordinates value1, ColorCoordinates value2)
        => new((value1.x + value2.x) * 0.5f,
               (value1.y + value2.y) * 0.5f,
               (value1.z + value2.z) * 0.5f);

    /// <summary>
    /// Feeds RValue, GValue and BValue through the forward path; the input's alpha is not read.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorCoordinates FromVector4(RgbaColor color)
    {
        Vector3 vec3 = default;
        ComponentsToLinear(color.RValue, color.GValue, color.BValue, out vec3.X, out vec3.Y, out vec3.Z);

        return new ColorCoordinates(vec3);
    }

    /// <summary>
    /// RgbColor goes through FromStruct, so its X, Y and Z supply r, g and b.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorCoordinates FromRgb(RgbColor rgb) => FromStruct<RgbColor>(rgb);

    /// <summary>
    /// Converts back through the clamped inverse path and sets alpha to 1.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbaColor ToVector4(ColorCoordinates value)
    {
        Vector3 vec3 = default;
        ToRgbComponents(value.x, value.y, value.z, out vec3.X, out vec3.Y, out vec3.Z);

        return new RgbaColor(vec3, 1f);
    }

    /// <summary>
    /// Goes through BytesToComponents, so the Color's alpha is ignored.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorCoordinates FromColor(Color value)
    {
        Vector3 vec3 = default;
        BytesToComponents(value.R, value.G, value.B, out vec3.X, out vec3.Y, out vec3.Z);

        return new ColorCoordinates(vec3);
    }

    /// <summary>
    /// Uses ToBytes, so channels are clamped and truncated, and alpha is always 255.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Color ToColor(ColorCoordinates value)
    {
        ToBytes(value.x, value.y, value.z, out byte r, out byte g, out byte b);

        return Color.FromArgb(255, r, g, b);
    }

    /// <summary>
    /// Yields the raw stored components in x, y, z order.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Deconstruct(out float first, out float second, out float third)
    {
        first = x;
        second = y;
        third = z;
    }

    /// <summary>
    /// Converts this value to clamped RGB first, so out-of-gamut values that clamp to the same RGB
    /// all match; the comparison itself is RgbColor.IsEqual.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool MatchesRgb(ColorCoordinates value, RgbColor rgb)
        => RgbColor.IsEqual(value.Rgb, rgb);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool DiffersFromRgb(ColorCoordinates value, RgbColor rgb)
        => RgbColor.IsNotEqual(value.Rgb, rgb);

    /// <summary>
    /// Tuple items map to stored x, y and z with no conversion; ToTuple is the reverse.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorCoordinates FromTuple((float, float, float) obj) => new(obj.Item1, obj.Item2, obj.Item3);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static (float, float, float) ToTuple(ColorCoordinates value) => (value.x, value.y, value.z);

    /// <summary>
    /// A writable span over the three floats that aliases this struct, so writes through it change
    /// the value; UnscopedRef lets the getter return a reference into this, so the span must not
    /// outlive the struct it came from.
    /// </summary>
    public unsafe Span<float> ComponentSpan
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [UnscopedRef]
        get => MemoryMarshal.CreateSpan(ref x, 3);
    }

    /// <summary>
    /// destination is reset to default before the length check, so it is all zero on failure; with
    /// three or more floats the first three are copied and any extra ones ignored.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool TryFromSpan(ReadOnlySpan<float> source, out ColorCoordinates destination)
    {
        destination = default;
        if (source.Length < 3) return false;

        source[..3].CopyTo(destination.ComponentSpan);
        return true;
    }

    /// <summary>
    /// Writes the three components to the start of destination and reports 3; a destination shorter
    /// than three is left untouched, with 0 reported and false returned.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryCopyTo(Span<float> destination, out int collectLength)
    {
        collectLength = 0;
        if (destination.Length < 3) return false;

        ComponentSpan.CopyTo(destination);
        collectLength = 3;

        return true;
    }

    /// <summary>
    /// Parses with ColorParser using a comma separator; a null string becomes an empty span, and on
    /// failure the result is default (all zero) rather than an exception, so only TryParse reveals
    /// bad input.
    /// </summary>
    public static ColorCoordinates Parse(string? s, IFormatProvider? provider = null)
        => ColorParser.TryParse<ColorCoordinates, float>(s.AsSpan(), out ColorCoordinates result, ",", provider) ? result : default;
    public static bool TryParse(string? s, IFormatProvider? provider,
        out ColorCoordinates result)
        => ColorParser.TryParse<ColorCoordinates, float>(s.AsSpan(), out result, ",", provider);
    /// <summary>
    /// Span overload with the same comma separator and the same default-on-failure result.
    /// </summary>
    public static ColorCoordinates Parse(ReadOnlySpan<char> s, IFormatProvider? provider = null)
        => ColorParser.TryParse<ColorCoordinates, float>(s, out ColorCoordinates result, ",", provider)
            ? result
            : default;
    public static bool TryParse(ReadOnlySpan<char> s, IFormatProvider? provider,
        out ColorCoordinates result)
        => ColorParser.TryParse<ColorCoordinates, float>(s, out result, ",", provider);

    #region Interface members under the names this version gives them
    /// <summary>
    /// The explicit interface members below forward to the public members above, so behavior
    /// changes belong there.
    /// </summary>
    static ColorSet IProvider2.Default => Descriptor4();
    /// <summary>
    /// Bounds of the stored vector, not of an RGB gamut.
    /// </summary>
    static ColorCoordinates IMinMaxValue<ColorCoordinates>.MinValue => Zero();
    static ColorCoordinates IMinMaxValue<ColorCoordinates>.MaxValue => One();
    /// <summary>
    /// Returns a reference into this struct's storage; writes through it change x, y and z
    /// together.
    /// </summary>
    [UnscopedRef] public ref Vector3 ComponentsRef => ref data;
    [UnscopedRef] ref Vector3 IVector3Tuple.Vector => ref data;
    /// <summary>
    /// Yields the clamped RGB value, not the ColorSet descriptor.
    /// </summary>
    RgbColor IDescribedValue.Descriptor => Rgb;
    string IDescribedValue.Format(ColorFormat2 format, IFormatProvider provider) => ToString(format, provider);
    /// <summary>
    /// Takes the vector in stored, offset form.
    /// </summary>
    static void IVector3Factory<ColorCoordinates>.ConvertToRgb(Vector3 vector, out RgbColor color) => ToClampedRgb(vector, out color);
    static RgbaColor IFactory2<RgbaColor, ColorCoordinates>.Create(ColorCoordinates source) => ToVector4(source);
    static (float, float, float) IFactory2<(float, float, float), ColorCoordinates>.Create(ColorCoordinates source) => ToTuple(source);
    /// <summary>
    /// Shares TryFromSpan's three-float minimum and its all-zero result on failure.
    /// </summary>
    static bool IParser<ColorCoordinates, float>.TryFromSpan(ReadOnlySpan<float> text, out ColorCoordinates result) => TryFromSpan(text, out result);
    bool ISpanSearcher<float>.TryCopyTo(Span<float> span, out int index) => TryCopyTo(span, out index);
    #endregion
}

[StructLayout(LayoutKind.Explicit)]
public partial struct ScaledColorCoordinates : IPercentUnit, IProvider2, ISplittable, IVector3Factory<ScaledColorCoordinates>,
    IDescribedValue, IVector3Tuple, IColorChannels<float>, IBounded2, ISpanSearcher<float>, ITuple,
    IEquatable<ScaledColorCoordinates>, IFactory2<RgbaColor, ScaledColorCoordinates>, IFactory<RgbaColor, ScaledColorCoordinates>,
    IFactory2<(float, float, float), ScaledColorCoordinates>, IFactory<(float, float, float), ScaledColorCoordinates>,
    IMinMaxValue<ScaledColorCoordinates>, INamedTuple<ScaledColorCoordinates, float>, IAddOps<ScaledColorCoordinates, float>,
    IParser<ScaledColorCoordinates, float>, IColorAdd<ScaledColorCoordinates, float>, IParsable<ScaledColorCoordinates>,
    ISpanParsable<ScaledColorCoordinates>
{
    /// <summary>
    /// Same overlay as ColorCoordinates: data shares its bytes with x, y and z at offsets 0, 4 and
    /// 8.
    /// </summary>
    [FieldOffset(0)] private Vector3 data;
    [FieldOffset(0)] private float x;
    [FieldOffset(4)] private float y;
    [FieldOffset(8)] private float z;

    /// <summary>
    /// Declares the second and third channels with range -1.333 to 1.333; offset and scale together
    /// map that range to about 0..1 in storage.
    /// </summary>
    private static readonly ColorSet descriptor = new(Stage2.YDbDr, IPercentUnit.PercentUnit,
        new CssLength(FeatureFlags.Db, FloatPair<float>.FromValueTuple((-1.333f, 1.333f)), null, 1f),
        new CssLength(FeatureFlags.Dr, FloatPair<float>.FromValueTuple((-1.333f, 1.333f)), null, 1f));

    /// <summary>
    /// Shifts the two difference channels so the declared range -1.333..1.333 becomes 0..2.666
    /// before scaling.
    /// </summary>
    private static readonly Vector3 offset = new(0, 1.333f, 1.333f);

    /// <summary>
    /// 0.3750938 is about 1/2.666, so 2.666 becomes about 1.0 and 1.333 about 0.5; the first
    /// component keeps scale 1.
    /// </summary>
    private static readonly Vector3 scale = new(1, 0.3750938f, 0.3750938f);

    /// <summary>
    /// 2.666 times 0.3750938 is about 1.0, so this undoes scale up to float rounding.
    /// </summary>
    private static readonly Vector3 inverseScale = new(1, 2.666f, 2.666f);

    /// <summary>
    /// The second vector sums to about zero (-0.44995332 - 0.88304657 + 1.333) and so does the
    /// third (-1.333 + 1.1153014 + 0.21769862), so equal r, g and b give about zero in both before
    /// the offset.
    /// </summary>
    private static readonly Matrix3x3 forward = new(Rec601Luma.Weights,
        new Vector3(-0.44995332f, -0.88304657f, 1.333f),
        new Vector3(-1.333f, 1.1153014f, 0.21769862f));

    /// <summary>
    /// Applied in ToClampedRgb after the scale is undone and the offset removed; its output is
    /// clamped to 0..1 per channel.
    /// </summary>
    private static readonly Matrix3x3 inverse = new(1f, 0f, -0.5259565f, 0.99999994f, -0.12966473f, 0.26799932f,
        0.99999994f, 0.66429114f, 0f);

    /// <summary>
    /// Returns the single static descriptor; IProvider2.Default forwards here.
    /// </summary>
    public static ColorSet Descriptor5() => descriptor;
    /// <summary>
    /// Zero read back means both difference channels at -1.333 after the scale is undone and the
    /// offset removed.
    /// </summary>
    public static ScaledColorCoordinates Zero() => new(Vector3.Zero);
    public static ScaledColorCoordinates One() => new(Vector3.One);

    public static Matrix3x3 ForwardMatrix => forward;
    public static Matrix3x3 InverseMatrix => inverse;

    /// <summary>
    /// As in ColorCoordinates, only data is written and SkipInit marks the overlapping floats as
    /// assigned.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ScaledColorCoordinates(float first, float second, float third)
    {
        Unsafe.SkipInit(out x);
        Unsafe.SkipInit(out y);
        Unsafe.SkipInit(out z);
        data = new Vector3(first, second, third);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ScaledColorCoordinates(Vector3 vector)
    {
        Unsafe.SkipInit(out x);
        Unsafe.SkipInit(out y);
        Unsafe.SkipInit(out z);
        data = vector;
    }

    /// <summary>
    /// Formats the stored, scaled components, not RGB values.
    /// </summary>
    public override string ToString()
        => ColorFormat2.Angle.Format<ScaledColorCoordinates>(x, y, z, null, null);
    public string ToString(ColorFormat2 format, IFormatProvider? provider = null)
        => format.Format<ScaledColorCoordinates>(x, y, z, provider, null);

    /// <summary>
    /// Recomputed on each read through the clamped inverse path.
    /// </summary>
    public RgbColor Rgb
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            ToRgbComponents(x, y, z, out float r, out float g, out float b);

            return new RgbColor(r, g, b);
        }
    }

    /// <summary>
    /// Reads X, Y and Z as r, g and b and runs them through matrix, offset and scale.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ScaledColorCoordinates FromStruct<T>(T value) where T : struct, IPoint3D
    {
        ConvertFromVector(new Vector3(value.X, value.Y, value.Z), out var result);

        return result;
    }

    /// <summary>
    /// The 1/255 step maps 255 to about 1.0 before the forward path.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void BytesToComponents(byte r, byte g, byte b, out float first, out float second, out float third)
        => ComponentsToLinear(r * 0.003921569f, g * 0.003921569f, b * 0.003921569f, out first, out second, out third);

    /// <summary>
    /// Applies only matrix, offset and scale; no per-channel curve touches r, g or b.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ComponentsToLinear(float r, float g, float b, out float first, out float second, out float third)
    {
        ConvertFromVector(new Vector3(r, g, b), out var value);
        value.Deconstruct(out first, out second, out third);
    }

    /// <summary>
    /// Order matters: matrix, then offset, then scale; ToClampedRgb undoes them in reverse order.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ConvertFromVector(Vector3 rgb, out ScaledColorCoordinates value)
    {
        var vec3 = Matrix3x3.TransformVector(ForwardMatrix, rgb);
        // Gray traced: the matrix gives about 0 in the last two channels, the offset makes them
        // 1.333, and the scale then gives about 0.5000.
        vec3 += offset;
        // The first component passes unchanged because its scale is 1.
        vec3 *= scale;
        // Reinterprets the vector's bytes as the struct, valid because of the overlaid layout.
        value = Unsafe.As<Vector3, ScaledColorCoordinates>(ref vec3);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ToBytes(float first, float second, float third, out byte r, out byte g, out byte b)
    {
        Vector3 vec3 = default;
        ToRgbComponents(first, second, third, out vec3.X, out vec3.Y, out vec3.Z);
        // The byte casts that follow truncate, so 0.5 gives 127 and only an exact 1.0 gives 255.
        vec3 *= 255;
        r = (byte)vec3.X;
        g = (byte)vec3.Y;
        b = (byte)vec3.Z;
    }

    /// <summary>
    /// Wraps ToClampedRgb for callers that want three floats.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ToRgbComponents(float first, float second, float third, out float r, out float g, out float b)
    {
        ToClampedRgb(new Vector3(first, second, third), out var rgb);
        rgb.GetFloats(out r, out g, out b);
    }

    /// <summary>
    /// Inverse path: undo scale, remove offset, apply the inverse matrix, clamp each channel to
    /// 0..1.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ToClampedRgb(Vector3 value, out RgbColor rgb)
    {
        // Scale is undone first: a stored 0.5 times 2.666 is 1.333, which the next step brings
        // back to 0.
        value *= inverseScale;
        value -= offset;

        // Unsafe.BitCast reinterprets the clamped vector as an RgbColor and needs both types to be
        // the same size.
        rgb = Unsafe.BitCast<Vector3, RgbColor>(
            Vector3.Clamp(Matrix3x3.TransformVector(InverseMatrix, value), Vector3.Zero, Vector3.One));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object? obj)
        => obj is ScaledColorCoordinates value && Equals(value);

    /// <summary>
    /// Same 1/65535 quantized comparison, applied to stored scaled values, so one step in the
    /// difference channels spans about 2.666/65535 before scaling.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(ScaledColorCoordinates value)
        => ((int)(x * ushort.MaxValue)).Equals((int)(value.x * ushort.MaxValue))
           && ((int)(z * ushort.MaxValue)).Equals((int)(value.z * ushort.MaxValue))
           && ((int)(y * ushort.MaxValue)).Equals((int)(value.y * ushort.MaxValue));

    /// <summary>
    /// Built from the same quantized integers as Equals, so equal values hash alike.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode()
        => ((int)(x * ushort.MaxValue) << 16 | (int)(z * ushort.MaxValue)) ^ (int)(y * ushort.MaxValue) << 8;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsEqual(ScaledColorCoordinates left, ScaledColorCoordinates right) => left.Equals(right);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsNotEqual(ScaledColorCoordinates left, ScaledColorCoordinates right) => !left.Equals(right);

    /// <summary>
    /// Averages in stored, scaled space, not in RGB.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ScaledColorCoordinates Average(ScaledColorCoordinates value1, ScaledColorCoordinates value2)
        => new((value1.x + value2.x) * 0.5f,
               (value1.y + value2.y) * 0.5f,
               (value1.z + value2.z) * 0.5f);

    /// <summary>
    /// The input's alpha is not read.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ScaledColorCoordinates FromVector4(RgbaColor color)
    {
        Vector3 vec3 = default;
        ComponentsToLinear(color.RValue, color.GValue, color.BValue, out vec3.X, out vec3.Y, out vec3.Z);

        return new ScaledColorCoordinates(vec3);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ScaledColorCoordinates FromRgb(RgbColor rgb) => FromStruct<RgbColor>(rgb);

    /// <summary>
    /// Alpha is set to 1 after clamped conversion.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbaColor ToVector4(ScaledColorCoordinates value)
    {
        Vector3 vec3 = default;
        ToRgbComponents(value.x, value.y, value.z, out vec3.X, out vec3.Y, out vec3.Z);

        return new RgbaColor(vec3, 1f);
    }

    /// <summary>
    /// The Color's alpha is ignored.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ScaledColorCoordinates FromColor(Color value)
    {
        Vector3 vec3 = default;
        BytesToComponents(value.R, value.G, value.B, out vec3.X, out vec3.Y, out vec3.Z);

        return new ScaledColorCoordinates(vec3);
    }

    /// <summary>
    /// Channels are clamped and truncated, and alpha is always 255.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Color ToColor(ScaledColorCoordinates value)
    {
        ToBytes(value.x, value.y, value.z, out byte r, out byte g, out byte b);

        return Color.FromArgb(255, r, g, b);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Deconstruct(out float first, out float second, out float third)
    {
        first = x;
        second = y;
        third = z;
    }

    /// <summary>
    /// Compares after converting to clamped RGB, so out-of-gamut values that clamp alike all match.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool MatchesRgb(ScaledColorCoordinates value, RgbColor rgb)
        => RgbColor.IsEqual(value.Rgb, rgb);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool DiffersFromRgb(ScaledColorCoordinates value, RgbColor rgb)
        => RgbColor.IsNotEqual(value.Rgb, rgb);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ScaledColorCoordinates FromTuple((float, float, float) obj) => new(obj.Item1, obj.Item2, obj.Item3);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static (float, float, float) ToTuple(ScaledColorCoordinates value) => (value.x, value.y, value.z);

    /// <summary>
    /// Writable span aliasing this struct's three floats; it must not outlive the struct.
    /// </summary>
    public unsafe Span<float> ComponentSpan
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [UnscopedRef]
        get => MemoryMarshal.CreateSpan(ref x, 3);
    }

    /// <summary>
    /// All-zero result on failure; extra floats beyond three are ignored.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool TryFromSpan(ReadOnlySpan<float> source, out ScaledColorCoordinates destination)
    {
        destination = default;
        if (source.Length < 3) return false;

        source[..3].CopyTo(destination.ComponentSpan);
        return true;
    }

    /// <summary>
    /// A destination shorter than three is left untouched and 0 is reported.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryCopyTo(Span<float> destination, out int collectLength)
    {
        collectLength = 0;
        if (destination.Length < 3) return false;

        ComponentSpan.CopyTo(destination);
        collectLength = 3;

        return true;
    }

    /// <summary>
    /// Returns default (all zero) on failure instead of throwing; a null string becomes an empty
    /// span.
    /// </summary>
    public static ScaledColorCoordinates Parse(string? s, IFormatProvider? provider = null)
        => ColorParser.TryParse<ScaledColorCoordinates, float>(s.AsSpan(), out ScaledColorCoordinates value, ",", provider) ? value : default;
    public static bool TryParse(string? s, IFormatProvider? provider, out ScaledColorCoordinates value)
        => ColorParser.TryParse<ScaledColorCoordinates, float>(s.AsSpan(), out value, ",", provider);
    public static ScaledColorCoordinates Parse(ReadOnlySpan<char> s, IFormatProvider? provider = null)
        => ColorParser.TryParse<ScaledColorCoordinates, float>(s, out ScaledColorCoordinates value, ",", provider) ? value : default;
    public static bool TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out ScaledColorCoordinates value)
        => ColorParser.TryParse<ScaledColorCoordinates, float>(s, out value, ",", provider);

    #region Interface members under the names this version gives them
    /// <summary>
    /// The explicit interface members below forward to the public members above.
    /// </summary>
    static ColorSet IProvider2.Default => Descriptor5();
    static ScaledColorCoordinates IMinMaxValue<ScaledColorCoordinates>.MinValue => Zero();
    static ScaledColorCoordinates IMinMaxValue<ScaledColorCoordinates>.MaxValue => One();
    /// <summary>
    /// Reference into this struct's storage; writes change x, y and z together.
    /// </summary>
    [UnscopedRef] public ref Vector3 ComponentsRef => ref data;
    [UnscopedRef] ref Vector3 IVector3Tuple.Vector => ref data;
    RgbColor IDescribedValue.Descriptor => Rgb;
    string IDescribedValue.Format(ColorFormat2 format, IFormatProvider provider) => ToString(format, provider);
    /// <summary>
    /// Takes the vector in stored, offset and scaled form.
    /// </summary>
    static void IVector3Factory<ScaledColorCoordinates>.ConvertToRgb(Vector3 vector, out RgbColor color) => ToClampedRgb(vector, out color);
    static RgbaColor IFactory2<RgbaColor, ScaledColorCoordinates>.Create(ScaledColorCoordinates source) => ToVector4(source);
    static (float, float, float) IFactory2<(float, float, float), ScaledColorCoordinates>.Create(ScaledColorCoordinates source) => ToTuple(source);
    static bool IParser<ScaledColorCoordinates, float>.TryFromSpan(ReadOnlySpan<float> text, out ScaledColorCoordinates result) => TryFromSpan(text, out result);
    bool ISpanSearcher<float>.TryCopyTo(Span<float> span, out int index) => TryCopyTo(span, out index);
    #endregion
}
