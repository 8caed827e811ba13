/*
 * Stores a colour as three floats in CIE L*a*b*, normalized to 0..1, and converts it to and from
 * byte RGB, float RGB vectors, System.Drawing.Color, tuples and text. Conversion into Lab runs
 * through ColorConversions2.ToXyz, then LinearToLab, which reads a precomputed cube-root table
 * through a raw pointer. FromScaledVector or RgbBytesToComponents then shift and scale the result
 * into 0..1 and clamp it. The reverse path, through LabVectorToXyz, undoes that scaling and calls
 * LabToLinear, then ColorConversions2.XyzToRgb. Equality and hashing compare components quantized
 * to 1/65535 steps, not raw floats.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// 表示 CIE L*a*b* 色彩空间内的某一颜色。
/// </summary>
[StructLayout(LayoutKind.Explicit)]
public struct LabColor : IPercentRange, IProvider2, ISplittable, IVector3Factory<LabColor>, IDescribedValue, IVector3Tuple, IColorChannels<float>, IBounded2, ISpanSearcher<float>, System.Runtime.CompilerServices.ITuple, System.IEquatable<LabColor>, IFactory2<RgbaColor, LabColor>, IFactory<RgbaColor, LabColor>, IFactory2<(float, float, float), LabColor>, IFactory<(float, float, float), LabColor>, System.Numerics.IMinMaxValue<LabColor>, INamedTuple<LabColor, float>, IAddOps<LabColor, float>, IParser<LabColor, float>, IColorAdd<LabColor, float>, System.IParsable<LabColor>, System.ISpanParsable<LabColor>
{
    /// <summary>
    /// The a and b channel ranges here equal -LabOffset up to -LabOffset + LabDenormScale. For
    /// example, -86.19 + 184.441 = 98.251 for a, and -107.863 + 202.346 = 94.483 for b.
    /// </summary>
    private static readonly ColorSet defaultSpace = new(
        Stage2.Lab,
        IPercentRange.PercentRange,
        new CssLength((FeatureFlags)274878038050ul, FloatPair<float>.FromValueTuple((-86.19f, 98.25099f)), null, 1f),
        new CssLength((FeatureFlags)274878103587ul, FloatPair<float>.FromValueTuple((-107.863f, 94.482994f)), null, 1f)
    );

    /// <summary>
    /// Maps a linear value t to the cube-root table index t * 50000. It must match the 50000
    /// divisor used in CreateCubeRootTable.
    /// </summary>
    public static readonly Vector3 XyzScale = new(x: 50000.0f, y: 50000.0f, z: 50000.0f);

    /// <summary>
    /// Multiplies each linear component by its white-point factor and by 50000 in one step, so
    /// LinearToLab only needs a truncating cast to get a table index.
    /// </summary>
    public static readonly Vector3 ScaledWhitePoint = Vector3.Multiply(left: XyzScale, right: ColorConversions2.WhitePointD65Adapted);

    /// <summary>
    /// Subtracted during denormalization and added during normalization. It moves a from [-86.19,
    /// 98.251] and b from [-107.863, 94.483] to start at zero, while L needs no shift.
    /// </summary>
    internal static readonly Vector3 LabOffset = new(x: 0.0f, y: 86.19f, z: 107.863F);

    /// <summary>
    /// These are the reciprocals of LabDenormScale: 1/100, 1/184.441 and 1/202.346.
    /// FromScaledVector and RgbBytesToComponents repeat the same offsets and factors as literals,
    /// so a change to any of these must be made there too.
    /// </summary>
    internal static readonly Vector3 LabScale = new(x: 0.0100f, y: 0.005421788f, z: 0.00494203f);
    /// <summary>
    /// The width of each channel's range, used to map normalized 0..1 back to Lab. For example, a =
    /// 0.5 gives 0.5 * 184.441 - 86.19 = 6.03.
    /// </summary>
    internal static readonly Vector3 LabDenormScale = new(x: 100.0F, y: 184.441F, z: 202.346F);

    /// <summary>
    /// Built once when the type is first used. It must exist before cubeRootTablePointer is
    /// computed, which the declaration order of these static fields ensures.
    /// </summary>
    private static readonly float[] cubeRootTable = CreateCubeRootTable();
    /// <summary>
    /// A raw pointer is kept because the array was allocated pinned, so its address never moves.
    /// LinearToLab indexes through it without bounds checks, so every index must lie in 0..50009.
    /// </summary>
    private static readonly unsafe float* cubeRootTablePointer = (float*)Unsafe.AsPointer<float>(ref MemoryMarshal.GetReference<float>(span: cubeRootTable.AsSpan()));

    /// <summary>
    /// 获取默认的色彩空间描述。
    /// </summary>
    public static ColorSet GetDefaultSpace()
    {
        return defaultSpace;
    }


    /// <summary>
    /// 获取所有分量均为 0 的颜色。
    /// </summary>
    public static LabColor Black()
    {
        // Normalized zero denormalizes to L = 0, a = -86.19 and b = -107.863, the low end of each
        // range. It is not Lab (0, 0, 0).
        return new LabColor(Vector3.Zero);
    }


    /// <summary>
    /// 获取所有分量均为 1 的颜色。
    /// </summary>
    public static LabColor White()
    {
        // Normalized one denormalizes to L = 100, a = 98.251 and b = 94.483.
        return new LabColor(Vector3.One);
    }

    /// <summary>
    /// Entry i holds the CIE Lab function f(t) for t = i / 50000. Above the small threshold this is
    /// the cube root; below it, the linear segment 7.787t + 16/116 applies. For example, entry
    /// 50000 gives f(1) = 1, and entry 0 gives 0.13793103.
    /// </summary>
    private static float[] CreateCubeRootTable()
    {
        // Skipping zero-initialization is harmless because the loop writes every element. The
        // pinned flag keeps the array in place for the stored pointer. The 10 extra slots past
        // 50000 accept linear components slightly above 1.
        var result = GC.AllocateUninitializedArray<float>(length: 50010, pinned: true);

        // Index 443 is t = 0.00886, the switch point between the linear segment and the cube root.
        for (var i = 0; i < result.Length; i++)
            if (i > 443)
                result[i] = (float)Math.Pow(i / 50000d, 1.0 / 3.0);
            else
                result[i] = (float)(7.787 * (i / 50000d)) + 0.13793103f;

        return result;
    }

    /// <summary>
    /// 分量向量。
    /// </summary>
    [field: FieldOffset(0)]
    private Vector3 vector;

    /// <summary>
    /// 获取分量向量的引用。
    /// </summary>
    public unsafe ref Vector3 ComponentsRef
    {
        // UnscopedRef lets the getter return a reference into this struct. The Vector3 sits at
        // offset 0 and overlays lValue, aValue and bValue, so writes through the reference change
        // all three.
        [UnscopedRef]
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            fixed (LabColor* pointer = &this)
                return ref Unsafe.AsRef<Vector3>(pointer);
        }
    }

    /// <summary>
    /// L 分量。
    /// </summary>
    [field: FieldOffset(0)]
    private float lValue;

    /// <summary>
    /// a 分量。
    /// </summary>
    [field: FieldOffset(4)]
    private float aValue;

    /// <summary>
    /// b 分量。
    /// </summary>
    [field: FieldOffset(8)]
    private float bValue;

    /// <summary>
    /// 初始化新的 <see cref="LabColor" /> 结构实例。
    /// </summary>
    /// <param name="r1">L 分量</param>
    /// <param name="g1">a 分量</param>
    /// <param name="b1">b 分量</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public LabColor(float r1, float g1, float b1)
    {
        this.vector = new(x: r1, y: g1, z: b1);
    }

    /// <summary>
    /// 初始化新的 <see cref="LabColor" /> 结构实例。
    /// </summary>
    /// <param name="vector1">向量1</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public LabColor(Vector3 vector1)
    {
        vector = vector1;
    }

    /// <summary>
    /// 获取 L 分量。
    /// </summary>
    public float Lightness
    {
        get
        {
            // Returns the normalized L. It lies in 0..1 only when the value came from a conversion
            // method that clamps, because the constructors store inputs unchanged.
            return ((LabColor)this).lValue;
        }
    }

    /// <summary>
    /// 返回用此对象的有效字符串表示形式指定构造函数所需的格式的字符串。
    /// </summary>
    /// <returns>此对象的描述。</returns>
    public override string ToString()
    {
        // Formats the raw normalized components, not denormalized Lab values.
        return ColorFormat2.Angle.FormatChannels<LabColor>(lValue, aValue, bValue, null, default(float?));
    }

    /// <summary>
    /// 返回用此对象的有效字符串表示形式指定构造函数所需的格式的字符串。
    /// </summary>
    /// <param name="format">控制此方法返回的字符串的格式。</param>
    /// <param name="provider">用于控制此方法返回的字符串的文化专用格式。</param>
    /// <returns>此对象的描述。</returns>
    public string ToString(ColorFormat2 format, IFormatProvider? provider = null)
    {
        return format.FormatChannels<LabColor>(lValue, aValue, bValue, provider, default(float?));
    }

    /// <summary>
    /// 获取当前颜色对应的 <see cref="RgbColor" /> 值。
    /// </summary>
    public RgbColor Xyz
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            Unsafe.SkipInit(out float num1);
            Unsafe.SkipInit(out float num2);
            Unsafe.SkipInit(out float num3);
            // Converts through LabVectorToXyz, so the normalized components are first
            // denormalized. The result is what that conversion yields, not the stored floats.
            LabComponentsToXyz(vector.X, vector.Y, vector.Z, out num1, out num2, out num3);

            return new RgbColor(num1, num2, num3);
        }
    }

    /// <summary>
    /// 根据若干颜色值创建 <see cref="LabColor" /> 颜色值。
    /// </summary>
    /// <param name="color1">颜色</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static LabColor FromVector<T0>(T0 color1)
        where T0 : struct, IPoint3D
    {
        // Copies X, Y and Z out of any IPoint3D. The struct constraint lets the JIT specialize the
        // method per type, so the interface calls do not box.
        FromScaledVector(new(x: color1.X, y: color1.Y, z: color1.Z), value1: out LabColor result);
        return result;
    }

    /// <summary>
    /// 从 24 位 sRGB 色彩空间值转换为归一化的 CIE L*a*b* 分量。
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void RgbBytesToComponents(byte sbyte1, byte sbyte2, byte sbyte3, out float float1, out float float2, out float float3)
    {
        // Produces unnormalized Lab: L in 0..100, with a and b in roughly the ranges given by
        // LabOffset and LabDenormScale.
        RgbBytesToXyz(sbyte1, sbyte2, sbyte3, lab: out Vector3 vector1);

        // Same normalization as FromScaledVector. For example, Lab (50, 0, 0) becomes (0.5, 86.19
        // * 0.005421788 ≈ 0.4673, 107.863 * 0.00494203 ≈ 0.5331).
        vector1.X *= 0.01f;
        vector1.Y = (vector1.Y + 86.19f) * 0.005421788f;
        vector1.Z = (vector1.Z + 107.863f) * 0.00494203f;

        // Clamping pins out-of-gamut Lab values to the nearest edge. Different out-of-range inputs
        // can therefore give the same stored colour.
        vector1 = Vector3.Clamp(value1: vector1, min: Vector3.Zero, max: Vector3.One);

        float1 = vector1.X;
        float2 = vector1.Y;
        float3 = vector1.Z;
    }

    /// <summary>
    /// 从浮点型颜色值转换为归一化的 CIE L*a*b* 分量。
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void NormalizeComponents(float glf, float h, float hc, out float float1, out float float2, out float float3)
    {
        // Deconstruct splits the clamped result back into three floats, so the outputs lie in
        // 0..1.
        FromScaledVector(new(x: glf, y: h, z: hc), value1: out LabColor color);

        color.Deconstruct(out float1, out float2, out float3);
    }

    /// <summary>
    /// 从浮点型颜色向量转换为归一化的 <see cref="LabColor" /> 颜色值。
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void FromScaledVector(Vector3 vector1, out LabColor value1)
    {
        // The input goes through ColorConversions2.ToXyz first, so callers pass float colour
        // channels, not already linear values.
        XyzToLab(vector1, lab: out Vector3 scaled);
        scaled.X += 0.0f;
        scaled.Y += 86.19f;
        scaled.Z += 107.863f;
        // Mapping to 0..1 before clamping means the clamp bounds are the same for all three
        // channels.
        scaled.X *= 0.01f;
        scaled.Y *= 0.005421788f;
        scaled.Z *= 0.00494203f;

        scaled = Vector3.Clamp(value1: scaled, min: Vector3.Zero, max: Vector3.One);

        // Reinterprets the 12-byte Vector3 as a LabColor. This relies on the explicit layout
        // placing the vector at offset 0 with nothing else in the struct.
        value1 = Unsafe.As<Vector3, LabColor>(source: ref scaled);
    }
    
    /// <summary>
    /// 从 24 位 sRGB 色彩空间值转换为 CIE L*a*b* 色彩空间值。
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void RgbBytesToXyz(byte x, byte y, byte z, out Vector3 lab)
    {
        // Same flow as XyzToLab, but ColorConversions2 is given byte channels instead of a vector.
        ColorConversions2.ToXyz(x, y, z, out Vector3 tuple);
        LinearToLab(tuple, out lab);
    }

    /// <summary>
    /// 从 32 位 sRGB 色彩空间值转换 CIE L*a*b* 色彩空间值。
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void XyzToLab(Vector3 X, out Vector3 lab)
    {
        ColorConversions2.ToXyz(X, out Vector3 linear);
        LinearToLab(linear, out lab);
    }

    /// <summary>
    /// 从 32 位 sRGB 色彩空间值转换为 CIE L*a*b* 色彩空间值。
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    static unsafe void LinearToLab(Vector3 sbyte1, out Vector3 vector1)
    {
        // After this multiply, each component is a table position. For example, a product of 25000
        // stands for t = 0.5.
        Vector3 vector2 = Vector3.Multiply(
            left: sbyte1, right: ScaledWhitePoint
        );
        // The cast truncates rather than rounds, so resolution is 1/50000. Negative products or
        // products of 50010 or more fall outside the table.
        float x = cubeRootTablePointer[(int)vector2.X];
        float y = cubeRootTablePointer[(int)vector2.Y];
        float z = cubeRootTablePointer[(int)vector2.Z];

        // These are the standard CIE formulas L = 116f(Y) - 16, a = 500(f(X) - f(Y)) and b =
        // 200(f(Y) - f(Z)). If all three indices are 50000, every f is 1, which gives L = 100 and
        // a = b = 0.
        vector1 = new()
        {
            X = 116f * y - 16f,

            Y = 500f * (x - y),

            Z = 200f * (y - z),
        };
    }

    /// <summary>
    /// 将归一化的 CIE L*a*b* 分量转换为 24 位颜色值。
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ComponentsToRgbBytes(float float1, float float2, float float3, out byte sbyte1, out byte sbyte2, out byte sbyte3)
    {
        // Starting from default lets the out arguments write straight into the vector's fields.
        Vector3 scaled = default;
        LabComponentsToXyz(float1, float2, float3, out scaled.X, out scaled.Y, out scaled.Z);
        // Scales the float channels from LabComponentsToXyz up to byte range.
        scaled *= 255f;
        // The byte cast truncates, so 0.5 becomes 127.5 and then 127, and 0.999 becomes 254.745
        // and then 254.
        sbyte1 = (byte)scaled.X;
        sbyte2 = (byte)scaled.Y;
        sbyte3 = (byte)scaled.Z;
    }

    /// <summary>
    /// 从 CIE L*a*b* 色彩空间值转换为 <see cref="RgbColor" /> 值。
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void LabVectorToXyzValue(Vector3 vector1, out RgbColor hsl)
    {
        // Unlike LabVectorToXyz, this expects Lab values that are already denormalized (L in
        // 0..100) and skips the scale and offset step.
        LabToLinear(vector1, out Vector3 vector2);
        ColorConversions2.XyzToRgb(vector2, out hsl);
    }

    /// <summary>
    /// 将归一化的 CIE L*a*b* 分量转换为浮点型颜色分量。
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void LabComponentsToXyz(float float1, float float2, float float3, out float float4, out float float5, out float float6)
    {
        // Goes through RgbColor and unpacks its floats with GetFloats.
        LabVectorToXyz(lab: new(x: float1, y: float2, z: float3), hsl2: out RgbColor color);
        color.GetFloats(out float4, out float5, out float6);
    }

    /// <summary>
    /// 将归一化的 CIE L*a*b* 向量转换为 <see cref="RgbColor" /> 值。
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void LabVectorToXyz(Vector3 lab, out RgbColor hsl2)
    {
        // Multiplying before subtracting inverts FromScaledVector's add-then-scale. For example,
        // (0.5, 0.4673, 0.5331) becomes (50, 0, 0).
        lab *= LabDenormScale;
        lab -= LabOffset;

        LabToLinear(lab, out Vector3 vector1);

        ColorConversions2.XyzToRgb(vector1, out hsl2);
    }

    /// <summary>
    /// 使用 CIE L*a*b* 色彩空间值反向计算色彩空间值。
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    static void LabToLinear(Vector3 lab, out Vector3 vector1)
    {
        // The factor 0.00862069 is 1/116, so this is fy = (L + 16) / 116; fx and fz then add a/500
        // and subtract b/200.
        float float1 = (lab.X + 16F) * 0.00862069f;
        float float2 = (lab.Y / 500F) + float1;
        float float3 = float1 - (lab.Z / 200F);

        // Keeps each unmodified f so it can be multiplied in for the third factor, giving f cubed
        // after the square.
        float float4 = float1;
        float float5 = float2;
        float float6 = float3;

        // The threshold 0.206893 is 6/29, the value of f at the switch point. Above it, the cube
        // inverts the cube root; below it, the linear segment from CreateCubeRootTable is undone.
        if (float1 > 0.206893034)
        {
            float1 *= float1;
            float1 *= float4;
        }
        else float1 = (float1 - 0.13793103f) / 7.787f;

        if (float2 > 0.206893034)
        {
            float2 *= float2;
            float2 *= float5;
        }
        else float2 = (float2 - 0.13793103f) / 7.787f;

        if (float3 > 0.206893034)
        {
            float3 *= float3;
            float3 *= float6;
        }
        else float3 = (float3 - 0.13793103f) / 7.787f;

        // The vector is built as (fx, fy, fz) cubed, then divided per channel by the white point.
        // For L = 100 and a = b = 0, every f is 1, so the result is exactly WhitePointD65Inverse.
        vector1 = Vector3.Multiply(left: new Vector3(x: float2, y: float1, z: float3), right: ColorConversions2.WhitePointD65Inverse);
    }

    /// <summary>
    /// 就本质而言，如果 obj 与此实例表示同一颜色值，则为 true，否则为 false 。
    /// </summary>
    /// <param name="object1">要比较的 object。</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals([NotNullWhen(true)] object? object1)
    {
        // Anything that is not a boxed LabColor, including null, compares unequal.
        if (object1 is LabColor that)
            return Equals(that);
        return false;
    }

    /// <summary>
    /// Components equal after truncating value * 65535 to int. Thus 0.5 (32767.5 → 32767) equals
    /// 0.500001 (32767.57 → 32767), but not 0.50001 (32768.16 → 32768).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(LabColor that)
    {
        // ReSharper disable CompareOfFloatsByEqualityOperator

        if (((int)(lValue * ushort.MaxValue)).Equals((int)(that.lValue * ushort.MaxValue)))
            if (((int)(aValue * ushort.MaxValue)).Equals((int)(that.aValue * ushort.MaxValue)))
                if (((int)(bValue * ushort.MaxValue)).Equals((int)(that.bValue * ushort.MaxValue)))
                    return true;

        return false;

        // ReSharper restore CompareOfFloatsByEqualityOperator
    }

    /// <summary>
    /// Hashes the same truncated integers that Equals compares, so equal colours always hash alike.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode()
    {
        // Shift binds tighter than | and ^, so this computes ((L << 16) | A) ^ (B << 8).
        return (((int)(lValue * ushort.MaxValue) << 16) | (int)(aValue * ushort.MaxValue)) ^
               (int)(bValue * ushort.MaxValue) << 8;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool AreEqual(LabColor left, LabColor right)
    {
        return left.Equals(right);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool AreNotEqual(LabColor left, LabColor right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Plain per-channel midpoint of the normalized values. If both inputs lie in 0..1, so does the
    /// result.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static LabColor Average(LabColor left, LabColor right)
    {
        return new(r1: (left.lValue + right.lValue) * 0.5f, g1: (left.aValue + right.aValue) * 0.5f, b1: (left.bValue + right.bValue) * 0.5f);
    }

    /// <summary>
    /// 执行从 <see cref="RgbaColor" /> 到 <see cref="LabColor" /> 的转换。
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static LabColor FromRgbVector(RgbaColor argb)
    {
        // Alpha is dropped, and the channels take the NormalizeComponents path through
        // ColorConversions2.ToXyz.
        NormalizeComponents(
            glf: argb.RValue, h: argb.GValue, hc: argb.BValue,

            float1: out var float1,
            float2: out var float2,
            float3: out var float3
        );
        return new LabColor(r1: float1, g1: float2, b1: float3);
    }

    /// <summary>
    /// 执行从 <see cref="RgbColor" /> 到 <see cref="LabColor" /> 的转换。
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static LabColor FromXyzValue(RgbColor hsl)
    {
        // Routes through FromVector, so the RgbColor is read through its IPoint3D X, Y and Z.
        return FromVector<RgbColor>(color1: hsl);
    }

    /// <summary>
    /// 执行从 <see cref="LabColor" /> 到 <see cref="RgbaColor" /> 的转换。
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbaColor ToRgbVector(LabColor rgb)
    {
        // Denormalizes and converts back to float channels, the reverse of FromRgbVector.
        LabComponentsToXyz(float1: rgb.lValue, float2: rgb.aValue, float3: rgb.bValue, float4: out float float4, float5: out float float5, float6: out float float6);
        // Alpha is always set to 1, because LabColor stores none.
        return new RgbaColor(new Vector3(float4, float5, float6), 1.0f);
    }

    /// <summary>
    /// 执行从 <see cref="System.Drawing.Color" /> 到 <see cref="LabColor" /> 的转换。
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static LabColor FromDrawingColor(System.Drawing.Color color)
    {
        // Alpha is dropped; only R, G and B enter the byte conversion path.
        RgbBytesToComponents(sbyte1: color.R, sbyte2: color.G, sbyte3: color.B, float1: out var float1, float2: out var float2, float3: out var float3);
        return new LabColor(r1: float1, g1: float2, b1: float3);
    }

    /// <summary>
    /// 执行从 <see cref="LabColor" /> 到 <see cref="System.Drawing.Color" /> 的转换。
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static System.Drawing.Color ToDrawingColor(LabColor rgb)
    {
        ComponentsToRgbBytes(
            float1: rgb.lValue, float2: rgb.aValue, float3: rgb.bValue,
            sbyte1: out var sbyte1, sbyte2: out var sbyte2, sbyte3: out var sbyte3
        );

        // This overload of Color.FromArgb gives an alpha of 255.
        return Color.FromArgb(red: sbyte1, green: sbyte2, blue: sbyte3);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Deconstruct(out float float1, out float float2, out float float3)
    {
        float1 = lValue;
        float2 = aValue;
        float3 = bValue;
    }

    /// <summary>
    /// 就本质而言，如果 <paramref name="left" /> 与 <paramref name="right" /> 表示同一颜色值，则为 true，否则为 false 。
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool MatchesXyz(LabColor left, RgbColor right)
    {
        // Compares after converting left through Xyz, using RgbColor's equality rather than the
        // quantized Lab comparison.
        return RgbColor.IsEqual(left.Xyz, right);
    }

    /// <summary>
    /// 就本质而言，如果 <paramref name="left" /> 与 <paramref name="right" /> 表示不同颜色值，则为 true，否则为 false 。
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool DiffersFromXyz(LabColor left, RgbColor right)
    {
        return RgbColor.IsNotEqual(left.Xyz, right);
    }

    /// <summary>
    /// 执行从 <see cref="System.ValueTuple{T1, T2, T3}" /> 到 <see cref="LabColor" /> 的转换。
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static LabColor FromTuple((float r3, float g3, float b1) sff)
    {
        return new(r1: sff.r3, g1: sff.g3, b1: sff.b1);
    }

    /// <summary>
    /// 执行从 <see cref="LabColor" /> 到 <see cref="System.ValueTuple{T1, T2, T3}" /> 的转换。
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static (float R3, float G3, float B1) ToTuple(LabColor ff)
    {
        return (ff.lValue, ff.aValue, ff.bValue);
    }

    /// <summary>
    /// 获取颜色中的分量。
    /// </summary>
    public unsafe Span<float> ComponentSpan
    {
        [UnscopedRef]
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // A three-float view over the struct's own storage. Writing through the span changes
            // this instance, and UnscopedRef ties the span's lifetime to it.
            return MemoryMarshal.CreateSpan(ref Unsafe.As<Vector3, float>(ref vector), 3);
        }
    }

    /// <summary>
    /// 尝试从 <see cref="ReadOnlySpan{T}" /> 中解析分量，以此构造 <see cref="LabColor" /> 结构实例。
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool TryRead(ReadOnlySpan<float> span, out LabColor value)
    {
        // Set first so the out value is all zeros on failure.
        value = default(LabColor);

        // Fewer than three floats fails; any floats after the first three are ignored.
        if (span.Length < 3)
            return false;
        // Copies the values unchanged, without clamping or normalization.
        span.Slice(start: 0, length: 3).CopyTo(value.ComponentSpan);
        return true;
    }

    /// <summary>
    /// 尝试将分量写入 <see cref="Span{T}" />。
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryWrite(Span<float> destination, out int vector3Count)
    {
        // Stays 0 on failure, so callers can use the count alone.
        vector3Count = 0;

        if (destination.Length < 3)
            return false;
        // Always writes exactly three floats, leaving any further space in destination untouched.
        ComponentSpan.CopyTo(destination);
        vector3Count = 3;
        return true;
    }

    /// <summary>
    /// 将 <see cref="string" /> 分析为值。
    /// </summary>
    public static LabColor Parse(string s, IFormatProvider? provider = null)
    {
        // Components are comma-separated. When parsing fails, Parse returns default (all zeros)
        // instead of signalling the error, so callers that must detect bad input should use
        // TryParse.
        if (!ColorParser.TryParseDelimited<LabColor, float>(MemoryExtensions.AsSpan(s), out LabColor result, ",", provider, default(ReadOnlySpan<char>), default(ReadOnlySpan<char>), default(ReadOnlySpan<char>), 0f))
            return default(LabColor);
        return result;
    }

    /// <summary>
    /// 尝试分析 <see cref="string" /> 为值。
    /// </summary>
    public static bool TryParse(string? s, IFormatProvider? provider, out LabColor vector3)
    {
        // A null string becomes an empty span through MemoryExtensions.AsSpan and is handed to the
        // same parser.
        return ColorParser.TryParseDelimited<LabColor, float>(MemoryExtensions.AsSpan(s), out vector3, ",", provider, default(ReadOnlySpan<char>), default(ReadOnlySpan<char>), default(ReadOnlySpan<char>), 0f);
    }

    /// <summary>
    /// 将 <see cref="ReadOnlySpan{T}" /> 分析为值。
    /// </summary>
    public static LabColor Parse(ReadOnlySpan<char> s, IFormatProvider? provider = null)
    {
        // Same failure rule as the string overload: an unparsable span yields all zeros.
        if (!ColorParser.TryParseDelimited<LabColor, float>(s, out LabColor result, ",", provider, default(ReadOnlySpan<char>), default(ReadOnlySpan<char>), default(ReadOnlySpan<char>), 0f))
            return default(LabColor);
        return result;
    }

    /// <summary>
    /// 尝试将 <see cref="ReadOnlySpan{T}" /> 分析为值。
    /// </summary>
    public static bool TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out LabColor result)
    {
        return ColorParser.TryParseDelimited<LabColor, float>(s, out result, ",", provider, default(ReadOnlySpan<char>), default(ReadOnlySpan<char>), default(ReadOnlySpan<char>), 0f);
    }

    #region Interface members under the names this version gives them
    /// <summary>
    /// Interface members forward to the public methods above, so behaviour changes belong there.
    /// </summary>
    static ColorSet IProvider2.Default => GetDefaultSpace();
    /// <summary>
    /// Bounds are the normalized extremes (0,0,0) and (1,1,1), not Lab's physical range.
    /// </summary>
    static LabColor IMinMaxValue<LabColor>.MinValue => Black();
    static LabColor IMinMaxValue<LabColor>.MaxValue => White();
    [UnscopedRef] ref Vector3 IVector3Tuple.Vector => ref ComponentsRef;
    RgbColor IDescribedValue.Descriptor => Xyz;
    string IDescribedValue.Format(ColorFormat2 format, IFormatProvider provider) => ToString(format, provider);
    /// <summary>
    /// The vector is treated as normalized Lab and denormalized before conversion.
    /// </summary>
    static void IVector3Factory<LabColor>.ConvertToRgb(Vector3 vector, out RgbColor color) => LabVectorToXyz(vector, out color);
    static RgbaColor IFactory2<RgbaColor, LabColor>.Create(LabColor source) => ToRgbVector(source);
    /// <summary>
    /// Returns the stored normalized components, the same as ToTuple.
    /// </summary>
    static (float, float, float) IFactory2<(float, float, float), LabColor>.Create(LabColor source) => (((IVector3Tuple)source).Vector.X, ((IVector3Tuple)source).Vector.Y, ((IVector3Tuple)source).Vector.Z);
    /// <summary>
    /// Reads the first three floats with TryRead, which does no clamping or range check.
    /// </summary>
    static bool IParser<LabColor, float>.TryFromSpan(ReadOnlySpan<float> text, out LabColor result) => TryRead(text, out result);
    bool ISpanSearcher<float>.TryCopyTo(Span<float> span, out int index) => TryWrite(span, out index);
    #endregion
}
