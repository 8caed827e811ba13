using System.Diagnostics.CodeAnalysis;
using System;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using DColor = System.Drawing.Color;

/// <summary>
/// Represents a color as three tristimulus components scaled to the reference white,
/// with conversions from and to sRGB.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
public partial struct ColorConversions2 :
    IProvider2,
    ISplittable,
    IVector3Factory<ColorConversions2>,
    IDescribedValue,
    IVector3Tuple,
    IColorChannels<float>,
    IBounded2,
    ISpanSearcher<float>,
    ITuple,
    IEquatable<ColorConversions2>,
    IFactory2<RgbaColor, ColorConversions2>,
    IFactory<RgbaColor, ColorConversions2>,
    IFactory2<(float, float, float), ColorConversions2>,
    IFactory<(float, float, float), ColorConversions2>,
    IMinMaxValue<ColorConversions2>,
    INamedTuple<ColorConversions2, float>,
    IAddOps<ColorConversions2, float>,
    IParser<ColorConversions2, float>,
    IColorAdd<ColorConversions2, float>,
    IParsable<ColorConversions2>,
    ISpanParsable<ColorConversions2>
{
    /// <summary>
    /// Shared range profile for the middle channel, from 0 to 100.
    /// </summary>
    public static readonly CssLength LightnessProfile;
    public static readonly Vector3 WhitePointD50;
    public static readonly Vector3 WhitePointD50Adapted;
    public static readonly Vector3 WhitePointD65Inverse;
    public static readonly Vector3 WhitePointD65Adapted;

    /// <summary>
    /// Built once in the static constructor and then exposed through Channels.
    /// </summary>
    private static readonly ColorSet channelSet;
    private static readonly Matrix3x3 rgbToXyz;
    private static readonly Matrix3x3 xyzToRgb;
    private static readonly float[] linearizeTable;
    private static readonly unsafe float* linearizeLookup;
    private static readonly float[] compandTable;
    private static readonly unsafe float* compandLookup;

    /// <summary>
    /// The backing vector and the three floats share the same 12 bytes. This overlay is what lets
    /// ComponentSpan and the Unsafe.As reinterpretations read and write the components directly.
    /// </summary>
    [FieldOffset(0)]
    private Vector3 backingVector;

    [FieldOffset(0)]
    private float r;

    [FieldOffset(4)]
    private float g;

    [FieldOffset(8)]
    private float b;

    static unsafe ColorConversions2()
    {
        // Channel range 0 to 100 with unit scale. This profile is shared, and it is also used as
        // the second channel of the set below.
        LightnessProfile = new CssLength(
            (FeatureFlags)0x1_8000_0000_0132,
            FloatPair<float>.FromValueTuple((0f, 100f)),
            null,
            1f);
        // The first and third channel ranges end at the first and third components of
        // WhitePointD50, which is set below.
        channelSet = new ColorSet(
            Stage2.Xyz,
            new CssLength(
                FeatureFlags.Index1 | FeatureFlags.Number | FeatureFlags.Range | FeatureFlags.Axis1 | FeatureFlags.Channel,
                FloatPair<float>.FromValueTuple((0f, 95.0489f)),
                null,
                1f),
            LightnessProfile,
            new CssLength(
                FeatureFlags.Index1 | FeatureFlags.Index2 | FeatureFlags.Number | FeatureFlags.Range | FeatureFlags.Axis1 | FeatureFlags.Axis2 | FeatureFlags.Channel,
                FloatPair<float>.FromValueTuple((0f, 108.884f)),
                null,
                1f));
        // Reference white with the middle component at 100. It matches the channel ranges declared
        // above.
        WhitePointD50 = new Vector3(95.0489f, 100f, 108.884f);
        WhitePointD50Adapted = new Vector3(96.4212f, 100f, 82.5188f);
        WhitePointD65Inverse = new Vector3(0.9505f, 1f, 1.089f);
        WhitePointD65Adapted = new Vector3(1.0520779f, 1f, 0.9182736f);
        // Rows map linear red, green and blue to the three output components. The middle row gives
        // luminance weights summing to 1.0, so white maps to a middle component of 1.
        rgbToXyz = new Matrix3x3(
            new Vector3(0.4124f, 0.3576f, 0.1805f),
            new Vector3(0.2126f, 0.7152f, 0.0722f),
            new Vector3(0.0193f, 0.1192f, 0.9505f));
        // Used for the reverse mapping. Its results can fall outside 0 to 1, which is why XyzToRgb
        // clamps them.
        xyzToRgb = new Matrix3x3(
            new Vector3(3.2406251f, -1.5372078f, -0.49862856f),
            new Vector3(-0.9689306f, 1.875756f, 0.041517504f),
            new Vector3(0.055710103f, -0.20402104f, 1.056996f));
        linearizeTable = CreateLinearizeTable();
        // This pointer refers to the pinned array created on the line above, so the table must be
        // built before the pointer is taken. Keep this order if the initializers are rearranged.
        linearizeLookup = (float*)Unsafe.AsPointer(ref MemoryMarshal.GetReference(linearizeTable.AsSpan()));
        compandTable = CreateCompandTable();
        // This has the same ordering rule as the linearize lookup: the compand table must exist
        // before the pointer into it is taken.
        compandLookup = (float*)Unsafe.AsPointer(ref MemoryMarshal.GetReference(compandTable.AsSpan()));
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorConversions2"/> struct.
    /// </summary>
    /// <param name="red">The first component.</param>
    /// <param name="green">The second component.</param>
    /// <param name="blue">The third component.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorConversions2(float red, float green, float blue)
        => this.backingVector = new Vector3(red, green, blue);

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorConversions2"/> struct.
    /// </summary>
    /// <param name="vector">The vector holding the components.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorConversions2(Vector3 vector) => this.backingVector = vector;

    /// <summary>
    /// Gets the description of the three channels.
    /// </summary>
    public static ColorSet Channels => channelSet;
    public static ColorSet GetDescriptor() => channelSet;

    /// <summary>
    /// Gets the smallest value, all components zero.
    /// </summary>
    public static ColorConversions2 MinValue => new ColorConversions2(Vector3.Zero);

    /// <summary>
    /// Gets the largest value, all components one.
    /// </summary>
    public static ColorConversions2 MaxValue => new ColorConversions2(Vector3.One);

    /// <summary>
    /// Gets the matrix from linear sRGB to XYZ.
    /// </summary>
    public static Matrix3x3 RgbToXyzMatrix => rgbToXyz;

    /// <summary>
    /// Gets the matrix from XYZ to linear sRGB.
    /// </summary>
    public static Matrix3x3 XyzToRgbMatrix => xyzToRgb;

    /// <summary>
    /// Gets the first component.
    /// </summary>
    public float R => this.r;

    /// <summary>
    /// Gets the second component.
    /// </summary>
    public float G => this.g;

    /// <summary>
    /// Gets the third component.
    /// </summary>
    public float B => this.b;

    /// <summary>
    /// Gets this color converted to sRGB.
    /// </summary>
    public RgbColor AsXyz
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // Goes through ToRgb, so the result is clamped and companded like every other output
            // path.
            ToRgb(this.r, this.g, this.b, out float red, out float green, out float blue);
            return new RgbColor(red, green, blue);
        }
    }

    /// <summary>
    /// Gets the span over the three components.
    /// </summary>
    public unsafe Span<float> ComponentSpan
    {
        // The span points at this instance's own storage. On a copy of the struct, it refers to
        // that copy, and it must not outlive the instance it came from.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => MemoryMarshal.CreateSpan(ref Unsafe.As<Vector3, float>(ref this.backingVector), 3);
    }

    private static float[] CreateLinearizeTable()
    {
        // The table is pinned because the raw pointer taken from it in the static constructor must
        // stay valid for the life of the process. A pinned array never moves, so the pointer
        // cannot go stale. Skipping zero-initialization is fine because the loop below writes
        // every one of the 256 slots.
        float[] table = GC.AllocateUninitializedArray<float>(256, pinned: true);
        for (int i = 0; i < table.Length; i++)
        {
            // Codes 0 to 10 use the straight segment of the sRGB curve, and codes above 10 use the
            // power segment. For example, code 10 gives 10 / 3294.6, about 0.003035, and code 255
            // gives 1.0.
            if (i > 10)
            {
                table[i] = (float)Math.Pow(((double)i / 255 + 0.055) / (1 + 0.055), 2.4);
            }
            else
            {
                table[i] = (float)i / 3294.6f;
            }
        }

        return table;
    }

    private static float[] CreateCompandTable()
    {
        // The table has 50001 slots so that index 50000, which is an input of exactly 1.0, is a
        // valid entry. It is pinned for the same reason as the linearize table: a raw pointer into
        // it is kept for the life of the process.
        float[] table = GC.AllocateUninitializedArray<float>(50001, pinned: true);
        for (int i = 0; i < table.Length; i++)
        {
            // Indices 0 to 156 use the straight 12.92 slope, and higher indices use the 1/2.4
            // power curve. For example, index 156 is a linear value of 0.00312, which gives about
            // 0.0403. Index 50000 is a linear value of 1.0, which gives 1.0.
            if (i > 156)
            {
                table[i] = (float)((1.055 * Math.Pow(i / 50000d, 1 / 2.4)) - 0.055);
            }
            else
            {
                table[i] = (float)(12.92 * (i / 50000d));
            }
        }

        return table;
    }

    /// <inheritdoc/>
    public override string ToString()
        => ColorFormat2.Angle.Format<ColorConversions2>(this.r, this.g, this.b, null, default(float?));

    /// <summary>
    /// Returns the string representation of this instance.
    /// </summary>
    /// <param name="format">The format to use.</param>
    /// <param name="provider">The provider to use when formatting the string.</param>
    /// <returns>The <see cref="string"/>.</returns>
    public string ToString(ColorFormat2 format, IFormatProvider? provider = null)
        => format.Format<ColorConversions2>(this.r, this.g, this.b, provider, default(float?));

    /// <summary>
    /// Creates a color from a point holding sRGB components.
    /// </summary>
    /// <typeparam name="TPoint">The point type.</typeparam>
    /// <param name="point">The point.</param>
    /// <returns>The color.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorConversions2 FromPoint<TPoint>(TPoint point)
        where TPoint : struct, IPoint3D
    {
        ToXyz(point.X, point.Y, point.Z, out Vector3 result);
        return FromLinearVector3(result);
    }

    /// <summary>
    /// Converts sRGB components to the components of this color space.
    /// </summary>
    /// <param name="red">The red component.</param>
    /// <param name="green">The green component.</param>
    /// <param name="blue">The blue component.</param>
    /// <param name="x">The first component.</param>
    /// <param name="y">The second component.</param>
    /// <param name="z">The third component.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void FromRgb(
        float red,
        float green,
        float blue,
        out float x,
        out float y,
        out float z)
    {
        // Goes through the Vector3 overload so the float path and the vector path share one
        // conversion.
        FromRgb(new Vector3(red, green, blue), out ColorConversions2 color);
        color.GetFloats(out x, out y, out z);
    }

    /// <summary>
    /// Converts an sRGB color to this color space.
    /// </summary>
    /// <param name="color">The color in sRGB.</param>
    /// <param name="result">The result.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void FromRgb(Vector3 color, out ColorConversions2 result)
    {
        ToXyz(color, out Vector3 xyz);
        result = FromLinearVector3(xyz);
    }

    /// <summary>
    /// Scales XYZ components to the reference white.
    /// </summary>
    /// <param name="linearVector3">The XYZ components.</param>
    /// <returns>The color in <see cref="ColorConversions2"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorConversions2 FromLinearVector3(Vector3 linearVector3)
    {
        // Multiplies component-wise by the constants set in the static constructor. The middle
        // component is left unchanged because its factor is 1.
        Vector3 result = Vector3.Multiply(linearVector3, WhitePointD65Adapted);
        // Reinterprets the scaled vector as the struct without copying it field by field. It
        // depends on the same 12-byte layout as FromPoint.
        return Unsafe.As<Vector3, ColorConversions2>(ref result);
    }

    /// <summary>
    /// Converts sRGB components to XYZ.
    /// </summary>
    /// <param name="red">The red component.</param>
    /// <param name="green">The green component.</param>
    /// <param name="blue">The blue component.</param>
    /// <param name="result">The result.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ToXyz(float red, float green, float blue, out Vector3 result)
    {
        // Companded values must be linearized before the matrix is applied. Swapping these two
        // steps changes the result.
        Linearize(red, green, blue, out Vector3 linear);
        LinearToXyz(linear, out result);
    }

    /// <summary>
    /// Converts an sRGB color to XYZ.
    /// </summary>
    /// <param name="color">The color.</param>
    /// <param name="result">The result.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ToXyz(Vector3 color, out Vector3 result)
    {
        Linearize(color.X, color.Y, color.Z, out Vector3 linear);
        LinearToXyz(linear, out result);
    }

    /// <summary>
    /// Converts sRGB components to linear sRGB.
    /// </summary>
    /// <param name="red">The red component.</param>
    /// <param name="green">The green component.</param>
    /// <param name="blue">The blue component.</param>
    /// <param name="result">The result.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe void Linearize(float red, float green, float blue, out Vector3 result)
    {
        // Float input is scaled by 255 and truncated to pick a table slot, so 0.5 reads slot 127.
        // Values outside 0 to 1 read slot 0 or slot 255.
        result = new Vector3
        {
            X = linearizeLookup[LookupIndex(red, 255f, 255)],
            Y = linearizeLookup[LookupIndex(green, 255f, 255)],
            Z = linearizeLookup[LookupIndex(blue, 255f, 255)]
        };
    }

    /// <summary>
    /// Scales the value and truncates it toward zero, then clamps it into the table. This means
    /// NaN, negative or oversized input never reads outside the table. For example, 0.5 with scale
    /// 255 gives index 127. Any value of 1.0 or more gives the last index.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static int LookupIndex(float value, float scale, int maxIndex)
        => Math.Clamp((int)(value * scale), 0, maxIndex);

    /// <summary>
    /// Converts 8-bit sRGB components to the components of this color space.
    /// </summary>
    /// <param name="red">The red component.</param>
    /// <param name="green">The green component.</param>
    /// <param name="blue">The blue component.</param>
    /// <param name="x">The first component.</param>
    /// <param name="y">The second component.</param>
    /// <param name="z">The third component.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void FromRgb(
        byte red,
        byte green,
        byte blue,
        out float x,
        out float y,
        out float z)
    {
        // Byte input uses the direct 256-entry lookup, so there is no float scaling step.
        ToXyz(red, green, blue, out Vector3 vector);
        ColorConversions2 color = FromLinearVector3(vector);
        x = color.R;
        y = color.G;
        z = color.B;
    }

    /// <summary>
    /// Converts 8-bit sRGB components to XYZ.
    /// </summary>
    /// <param name="red">The red component.</param>
    /// <param name="green">The green component.</param>
    /// <param name="blue">The blue component.</param>
    /// <param name="result">The result.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static void ToXyz(byte red, byte green, byte blue, out Vector3 result)
    {
        Linearize(red, green, blue, out Vector3 linear);
        LinearToXyz(linear, out result);
    }

    /// <summary>
    /// Converts 8-bit sRGB components to linear sRGB.
    /// </summary>
    /// <param name="red">The red component.</param>
    /// <param name="green">The green component.</param>
    /// <param name="blue">The blue component.</param>
    /// <param name="result">The result.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe void Linearize(byte red, byte green, byte blue, out Vector3 result)
    {
        // Bytes index the 256-entry table directly, so no clamp is needed.
        result = new Vector3
        {
            X = linearizeLookup[red],
            Y = linearizeLookup[green],
            Z = linearizeLookup[blue]
        };
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static void LinearToXyz(Vector3 linear, out Vector3 result)
        => result = Matrix3x3.TransformVector(RgbToXyzMatrix, linear);

    /// <summary>
    /// Scales components back from the reference white to XYZ.
    /// </summary>
    /// <param name="color">The scaled components.</param>
    /// <returns>The XYZ components.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector3 Denormalize(Vector3 color)
        => Vector3.Multiply(color, WhitePointD65Inverse);

    /// <summary>
    /// Converts the components of this color space to sRGB components.
    /// </summary>
    /// <param name="x">The first component.</param>
    /// <param name="y">The second component.</param>
    /// <param name="z">The third component.</param>
    /// <param name="red">The red component.</param>
    /// <param name="green">The green component.</param>
    /// <param name="blue">The blue component.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ToRgb(float x, float y, float z, out float red, out float green, out float blue)
        => XyzToRgb(Denormalize(new Vector3(x, y, z)), out red, out green, out blue);

    /// <summary>
    /// Converts the components of this color space to an sRGB color.
    /// </summary>
    /// <param name="color">The components.</param>
    /// <param name="rgb">The sRGB color.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ToRgb(Vector3 color, out RgbColor rgb)
        => XyzToRgb(Denormalize(color), out rgb);

    /// <summary>
    /// Converts the components of this color space to 8-bit sRGB components.
    /// </summary>
    /// <param name="x">The first component.</param>
    /// <param name="y">The second component.</param>
    /// <param name="z">The third component.</param>
    /// <param name="red">The red component.</param>
    /// <param name="green">The green component.</param>
    /// <param name="blue">The blue component.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ToRgb(float x, float y, float z, out byte red, out byte green, out byte blue)
        => XyzToRgb(Denormalize(new Vector3(x, y, z)), out red, out green, out blue);

    /// <summary>
    /// Converts XYZ components to 8-bit sRGB components.
    /// </summary>
    /// <param name="xyz">The XYZ components.</param>
    /// <param name="red">The red component.</param>
    /// <param name="green">The green component.</param>
    /// <param name="blue">The blue component.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void XyzToRgb(Vector3 xyz, out byte red, out byte green, out byte blue)
    {
        // This has the same requirement: the local is initialized so its fields can be used as out
        // targets.
        Vector3 vector = default;
        XyzToRgb(xyz, out vector.X, out vector.Y, out vector.Z);
        // The cast below truncates rather than rounds. For example, 0.999 × 255 is 254.745, which
        // becomes 254. The floats were clamped to the range 0 to 1 before companding, so the
        // result always fits in a byte.
        vector *= 255f;

        red = (byte)vector.X;
        green = (byte)vector.Y;
        blue = (byte)vector.Z;
    }

    /// <summary>
    /// Converts XYZ components to sRGB components.
    /// </summary>
    /// <param name="xyz">The XYZ components.</param>
    /// <param name="red">The red component.</param>
    /// <param name="green">The green component.</param>
    /// <param name="blue">The blue component.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void XyzToRgb(Vector3 xyz, out float red, out float green, out float blue)
        => Compand(
            Vector3.Clamp(Matrix3x3.TransformVector(XyzToRgbMatrix, xyz), Vector3.Zero, Vector3.One),
            out red,
            out green,
            out blue);

    /// <summary>
    /// Converts XYZ components to an sRGB color.
    /// </summary>
    /// <param name="xyz">The XYZ components.</param>
    /// <param name="rgb">The sRGB color.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void XyzToRgb(Vector3 xyz, out RgbColor rgb)
    {
        // The out value must be fully assigned before its fields can be passed as out arguments.
        rgb = default;
        XyzToRgb(xyz, out rgb.RedChannel, out rgb.GreenChannel, out rgb.BlueChannel);
    }

    /// <summary>
    /// Applies the sRGB transfer curve to linear components in the range 0 to 1.
    /// </summary>
    /// <param name="color">The linear components.</param>
    /// <param name="red">The red component.</param>
    /// <param name="green">The green component.</param>
    /// <param name="blue">The blue component.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe void Compand(Vector3 color, out float red, out float green, out float blue)
    {
        // Each channel is mapped to one of 50001 steps. For example, a linear value of 0.5 gives
        // index 25000.
        red = compandLookup[LookupIndex(color.X, 50000f, 50000)];
        green = compandLookup[LookupIndex(color.Y, 50000f, 50000)];
        blue = compandLookup[LookupIndex(color.Z, 50000f, 50000)];
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object? obj)
        => obj is ColorConversions2 other && this.Equals(other);

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(ColorConversions2 other)
        => ((int)(this.r * 65535f)).Equals((int)(other.r * 65535f))
            && ((int)(this.g * 65535f)).Equals((int)(other.g * 65535f))
            && ((int)(this.b * 65535f)).Equals((int)(other.b * 65535f));

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode()
        => (((int)(this.r * 65535f) << 16) | (int)(this.g * 65535f)) ^ ((int)(this.b * 65535f) << 8);

    /// <summary>
    /// Uses the quantized equality defined in Equals.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsEqual(ColorConversions2 left, ColorConversions2 right) => left.Equals(right);

    /// <summary>
    /// This is the negation of the quantized equality.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsNotEqual(ColorConversions2 left, ColorConversions2 right) => !left.Equals(right);

    /// <summary>
    /// Returns the color halfway between two colors.
    /// </summary>
    /// <param name="left">The first color.</param>
    /// <param name="right">The second color.</param>
    /// <returns>The averaged color.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorConversions2 Average(ColorConversions2 left, ColorConversions2 right)
        => new ColorConversions2(
            (left.r + right.r) * 0.5f,
            (left.g + right.g) * 0.5f,
            (left.b + right.b) * 0.5f);

    /// <summary>
    /// Converts an sRGB color with alpha to this color space.
    /// </summary>
    /// <param name="color">The color.</param>
    /// <returns>The color in <see cref="ColorConversions2"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorConversions2 FromRgbaColor(RgbaColor color)
    {
        // Initialized so its fields can be passed as out arguments.
        Vector3 vector = default;
        // The alpha of the input color is ignored; only its three color values are converted.
        FromRgb(color.RValue, color.GValue, color.BValue, out vector.X, out vector.Y, out vector.Z);
        return new ColorConversions2(vector);
    }

    /// <summary>
    /// Converts an sRGB color to this color space.
    /// </summary>
    /// <param name="color">The color.</param>
    /// <returns>The color in <see cref="ColorConversions2"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorConversions2 FromRgbColor(RgbColor color) => FromPoint(color);

    /// <summary>
    /// Converts a color to an opaque sRGB color with alpha.
    /// </summary>
    /// <param name="color">The color.</param>
    /// <returns>The <see cref="RgbaColor"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbaColor ToRgbaColor(ColorConversions2 color)
    {
        // Initialized so its fields can be passed as out arguments.
        Vector3 vector = default;
        ToRgb(color.r, color.g, color.b, out vector.X, out vector.Y, out vector.Z);
        // Alpha is always set to fully opaque. Any alpha from a source color is not carried
        // through this path.
        return new RgbaColor(vector, 1f);
    }

    /// <summary>
    /// Converts a <see cref="DColor"/> to this color space.
    /// </summary>
    /// <param name="color">The color in RGB space.</param>
    /// <returns>The color in <see cref="ColorConversions2"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorConversions2 FromRgb(DColor color)
    {
        // Initialized so its fields can be passed as out arguments.
        Vector3 vector = default;
        FromRgb(color.R, color.G, color.B, out vector.X, out vector.Y, out vector.Z);
        return new ColorConversions2(vector);
    }

    /// <summary>
    /// Converts a <see cref="ColorConversions2"/> color to an opaque <see cref="System.Drawing.Color"/>.
    /// </summary>
    /// <param name="color">The color in <see cref="ColorConversions2"/>.</param>
    /// <returns>The <see cref="DColor"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static DColor ToRgbColor(ColorConversions2 color)
    {
        // The byte outputs are truncated, not rounded, as in XyzToRgb.
        ToRgb(color.r, color.g, color.b, out byte r, out byte g, out byte b);

        // Alpha is fixed at 255, so the result is always opaque.
        return DColor.FromArgb(255, r, g, b);
    }

    /// <summary>
    /// Gets the three components.
    /// </summary>
    /// <param name="x">The first component.</param>
    /// <param name="y">The second component.</param>
    /// <param name="z">The third component.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void GetFloats(out float x, out float y, out float z)
    {
        // The fields share storage with the backing vector, so these reads are the same three
        // floats.
        x = this.r;
        y = this.g;
        z = this.b;
    }

    /// <summary>
    /// Compares in sRGB after the conversion and clamping in AsXyz. Colors outside the gamut can
    /// therefore compare equal to clamped values.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsEqual(ColorConversions2 left, RgbColor right) => RgbColor.IsEqual(left.AsXyz, right);

    /// <summary>
    /// This is the negation of the sRGB comparison above.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsNotEqual(ColorConversions2 left, RgbColor right) => RgbColor.IsNotEqual(left.AsXyz, right);

    /// <summary>
    /// Converts a value tuple to <see cref="ColorConversions2"/>.
    /// </summary>
    /// <param name="v">The value tuple.</param>
    /// <returns>The color.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ColorConversions2 FromValueTuple((float Item1, float Item2, float Item3) v) =>
        new ColorConversions2(v.Item1, v.Item2, v.Item3);

    /// <summary>
    /// Converts <see cref="ColorConversions2"/> to a value tuple.
    /// </summary>
    /// <param name="v">The color.</param>
    /// <returns>The value tuple.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static (float, float, float) ToValueTuple(ColorConversions2 v) =>
        (v.r, v.g, v.b);

    /// <summary>
    /// Creates a color from the first three values of a span.
    /// </summary>
    /// <param name="value">The values.</param>
    /// <param name="result">The created color.</param>
    /// <returns>A value indicating whether the span held enough values.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool TryParseVector(ReadOnlySpan<float> value, out ColorConversions2 result)
    {
        // The out value must be assigned on every path, so on failure the caller receives all-zero
        // components.
        result = default;

        // Fewer than three values is a failure. Any extra values beyond the first three are
        // ignored.
        if (value.Length < 3)
        {
            return false;
        }

        // Writes straight into the out variable through its component span. That is why the
        // variable is set to default first.
        value.Slice(0, 3).CopyTo(result.ComponentSpan);

        return true;
    }

    /// <summary>
    /// Copies the components of the current instance to the provided span.
    /// </summary>
    /// <param name="destination">The destination span which the values are copied into.</param>
    /// <param name="written">The number of elements written destination.</param>
    /// <returns>
    /// True if the destination is large enough to copy the contents of the instance.
    /// False otherwise.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryCopyTo(Span<float> destination, out int written)
    {
        written = 0;
        // Writes nothing unless there is room for all three components, so a short destination is
        // left untouched.
        if (destination.Length < 3)
        {
            return false;
        }

        this.ComponentSpan.CopyTo(destination);
        written = 3;
        return true;
    }

    /// <summary>
    /// Parses a string into a <see cref="ColorConversions2"/>.
    /// </summary>
    /// <param name="input">The parsable <see langword="input" />.</param>
    /// <param name="provider">The <see cref="IFormatProvider"/>.</param>
    /// <returns>The parsed color, or <see langword="default" /> when the input is malformed.</returns>
    public static ColorConversions2 Parse(string input, IFormatProvider? provider = default) =>
            TryParse(input, provider, out ColorConversions2 result) ? result : default;

    /// <summary>
    /// Parses a string into a <see cref="ColorConversions2"/>.
    /// </summary>
    /// <param name="input">The parsable <see langword="input" />.</param>
    /// <param name="provider">The <see cref="IFormatProvider"/>.</param>
    /// <param name="value">The <see langword="value" />.</param>
    /// <returns>A value indicating whether the conversion succeeded.</returns>
    public static bool TryParse(string input, IFormatProvider? provider, out ColorConversions2 value) =>
         ColorParser.TryParseComponents<ColorConversions2, float>(input.AsSpan(), out value, ",", provider, default, default, default, 0f);

    /// <summary>
    /// Parses a character span into a <see cref="ColorConversions2"/>.
    /// </summary>
    /// <param name="input">The parsable <see langword="input" />.</param>
    /// <param name="provider">The <see cref="IFormatProvider"/>.</param>
    /// <returns>The parsed color, or <see langword="default" /> when the input is malformed.</returns>
    public static ColorConversions2 Parse(ReadOnlySpan<char> input, IFormatProvider? provider = default) =>
            TryParse(input, provider, out ColorConversions2 result) ? result : default;

    /// <summary>
    /// Parses a character span into a <see cref="ColorConversions2"/>.
    /// </summary>
    /// <param name="input">The parsable <see langword="input" />.</param>
    /// <param name="provider">The <see cref="IFormatProvider"/>.</param>
    /// <param name="value">The <see langword="value" />.</param>
    /// <returns>A value indicating whether the conversion succeeded.</returns>
    public static bool TryParse(ReadOnlySpan<char> input, IFormatProvider? provider, out ColorConversions2 value) =>
         ColorParser.TryParseComponents<ColorConversions2, float>(input, out value, ",", provider, default, default, default, 0f);

    #region Interface members under the names this version gives them
    static ColorSet IProvider2.Default => Channels;
    [UnscopedRef] public ref Vector3 Components => ref backingVector;
    [UnscopedRef] ref Vector3 IVector3Tuple.Vector => ref backingVector;
    RgbColor IDescribedValue.Descriptor => AsXyz;
    string IDescribedValue.Format(ColorFormat2 format, IFormatProvider provider) => ToString(format, provider);
    static void IVector3Factory<ColorConversions2>.ConvertToRgb(Vector3 vector, out RgbColor color) => XyzToRgb(vector, out color);
    static RgbaColor IFactory2<RgbaColor, ColorConversions2>.Create(ColorConversions2 source) => ToRgbaColor(source);
    static (float, float, float) IFactory2<(float, float, float), ColorConversions2>.Create(ColorConversions2 source) => ToValueTuple(source);
    static bool IParser<ColorConversions2, float>.TryFromSpan(ReadOnlySpan<float> text, out ColorConversions2 result) => TryParseVector(text, out result);
    bool ISpanSearcher<float>.TryCopyTo(Span<float> span, out int index) => TryCopyTo(span, out index);
    #endregion
}
