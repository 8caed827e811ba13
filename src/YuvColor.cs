/*
 * Holds a YUV color as three floats in a normalized form and converts it to and from RGB floats,
 * RGB bytes, RgbaColor and System.Drawing.Color. RGB to YUV multiplies by rgbToYuv, adds YUVOffset
 * and multiplies by YUVFactor, so U and V land in [0, 1]. The way back multiplies by VectorFactor,
 * subtracts YUVOffset, applies yuvToRgb and clamps to [0, 1]. Equality, hashing, span copying and
 * comma-separated parsing all use the stored normalized components. The explicit interface members
 * route to the public methods.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit)]
public partial struct YuvColor : IPercentUnit, IProvider2, ISplittable, IVector3Factory<YuvColor>, IDescribedValue, IVector3Tuple, IColorChannels<float>, IBounded2, ISpanSearcher<float>, ITuple, IEquatable<YuvColor>, IFactory2<RgbaColor, YuvColor>, IFactory<RgbaColor, YuvColor>, IFactory2<(float, float, float), YuvColor>, IFactory<(float, float, float), YuvColor>, IMinMaxValue<YuvColor>, INamedTuple<YuvColor, float>, IAddOps<YuvColor, float>, IParser<YuvColor, float>, IColorAdd<YuvColor, float>, IParsable<YuvColor>, ISpanParsable<YuvColor>
{
	/// <summary>
	/// The Vector3 here is named vector, while v is the V component. All of them overlap, so
	/// writing vector sets y, u and v at offsets 0, 4 and 8.
	/// </summary>
	[FieldOffset(0)] private Vector3 vector;
	[FieldOffset(0)] private float y;
	[FieldOffset(4)] private float u;
	[FieldOffset(8)] private float v;

	/// <summary>
	/// The U and V ranges, plus or minus 0.436 and 0.615, are the same half-widths held in
	/// YUVOffset.
	/// </summary>
	private static readonly ColorSet colorSpace = new ColorSet(Stage2.Yuv, IPercentUnit.PercentUnit,
		new CssLength(FeatureFlags.YuvU, FloatPair<float>.FromValueTuple((-0.436f, 0.436f)), null, 1f),
		new CssLength(FeatureFlags.YuvV, FloatPair<float>.FromValueTuple((-0.615f, 0.615f)), null, 1f));
	private static readonly Vector3 YUVOffset = new Vector3(0f, 0.436f, 0.615f);
	/// <summary>
	/// Each chroma factor is the reciprocal of twice its offset: 1 / 0.872 = 1.1467891 and 1 / 1.23
	/// = 0.8130081. After the shift, U and V span [0, 1].
	/// </summary>
	private static readonly Vector3 YUVFactor = new Vector3(1f, 1.1467891f, 0.8130081f);
	/// <summary>
	/// The exact inverse of YUVFactor, used by YuvVectorToRgb to undo the scaling.
	/// </summary>
	private static readonly Vector3 VectorFactor = new Vector3(1f, 0.872f, 1.23f);
	/// <summary>
	/// The first row is Rec601Luma.Weights, so Y is a weighted sum of R, G and B. The U and V rows
	/// each sum to zero, so gray inputs give raw U and V of about zero, which are stored as 0.5.
	/// </summary>
	private static readonly Matrix3x3 rgbToYuv = new Matrix3x3(Rec601Luma.Weights, new Vector3(-0.14717154f, -0.28882843f, 0.436f), new Vector3(0.615f, -0.5145614f, -0.1004386f));
	/// <summary>
	/// Works on raw YUV, so the offset and factor must be undone before it is applied.
	/// </summary>
	private static readonly Matrix3x3 yuvToRgb = new Matrix3x3(1f, 0f, 1.1400001f, 1f, -0.39642912f, -0.5808831f, 1f, 2.0309634f, 0f);

	public static ColorSet GetColorSpace() { return colorSpace; }
	public static YuvColor CreateYuvZero() { return new(Vector3.Zero); }
	public static YuvColor CreateYuvOne() { return new(Vector3.One); }
	public static Matrix3x3 RgbToYuvMatrix { get { return rgbToYuv; } }
	public static Matrix3x3 YuvToRgbMatrix { get { return yuvToRgb; } }

	/// <summary>
	/// Gets the instance as a reference to a vector
	/// </summary>
	public ref Vector3 YuvVectorRef
	{
		[UnscopedRef]
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		get
		{
			// Returns a reference into this instance, so assigning through it changes all three
			// components in place.
			return ref vector;
		}
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public YuvColor(float y, float u, float v)
	{
		// The components share storage with vector, so SkipInit only satisfies definite
		// assignment, and the assignment below writes the values.
		Unsafe.SkipInit(out this.y);
		Unsafe.SkipInit(out this.u);
		Unsafe.SkipInit(out this.v);
		vector = new Vector3(y, u, v);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public YuvColor(Vector3 yuv)
	{
		Unsafe.SkipInit(out y);
		Unsafe.SkipInit(out u);
		Unsafe.SkipInit(out v);
		vector = yuv;
	}

	public override string ToString()
	{
		ref readonly ColorFormat2 format = ref ColorFormat2.Angle;
		return format.Format<YuvColor>(y, u, v, null);
	}

	public string ToString(ColorFormat2 format, IFormatProvider? provider = null)
	{
		return format.Format<YuvColor>(y, u, v, provider);
	}

	public RgbColor Rgb
	{
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		get
		{
			// Goes through YuvVectorToRgb, so the RGB result is clamped to [0, 1].
			YuvToRgbFloats(y, u, v, out float red, out float green, out float blue);
			return new RgbColor(red, green, blue);
		}
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static YuvColor FromColorStruct<TColor>(TColor color) where TColor : struct, IPoint3D
	{
		RgbVectorToYuv(new Vector3(color.X, color.Y, color.Z), out YuvColor result);
		return result;
	}

	/// <summary>
	/// Converts from RGB bytes to YUV
	/// </summary>
	/// <param name="red">Red</param>
	/// <param name="green">Green</param>
	/// <param name="blue">Blue</param>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static void RgbBytesToYuv(byte red, byte green, byte blue, out float y, out float u, out float v)
	{
		// Each byte is scaled to [0, 1] by 1/255 before the float conversion.
		RgbToYuv(red * (1f / byte.MaxValue), green * (1f / byte.MaxValue), blue * (1f / byte.MaxValue), out y, out u, out v);
	}
	/// <summary>
	/// Converts from RGB to YUV; normal
	/// </summary>
	/// <param name="red">Red</param>
	/// <param name="green">Green</param>
	/// <param name="blue">Blue</param>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static void RgbToYuv(float red, float green, float blue, out float y, out float u, out float v)
	{
		Vector3 color = new(red, green, blue);

		var vec = Matrix3x3.TransformVector(RgbToYuvMatrix, color);
		y = vec.X;
		u = vec.Y;
		v = vec.Z;
		// These literals repeat YUVOffset and YUVFactor, so both must stay in step. Black gives U
		// = 0.436 × 1.1467891 ≈ 0.5 and V = 0.615 × 0.8130081 ≈ 0.5, so stored black is (0, 0.5,
		// 0.5).
		u = (u + 0.436f) * 1.1467891f;
		v = (v + 0.615f) * 0.8130081f;
	}
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static void RgbVectorToYuv(Vector3 rgb, out YuvColor thiz)
	{
		Vector3 vec = Matrix3x3.TransformVector(RgbToYuvMatrix, rgb);
		vec += YUVOffset;
		vec *= YUVFactor;
		// The offset is added before the factor is applied. Unsafe.As reads the vector as a
		// YuvColor through the overlapping layout.
		thiz = Unsafe.As<Vector3, YuvColor>(ref vec);
	}
	/// <summary>
	/// Converts it back to bytes and sets the byte values accordingly
	/// </summary>
	/// <param name="red"></param>
	/// <param name="green"></param>
	/// <param name="blue"></param>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static void YuvToRgbBytes(float y, float u, float v, out byte red, out byte green, out byte blue)
	{
		Vector3 rgb = default;
		YuvToRgbFloats(y, u, v, out rgb.X, out rgb.Y, out rgb.Z);
		rgb *= byte.MaxValue;

		// Channels are clamped to [0, 1] before the multiply, and the casts truncate: 0.999 × 255
		// = 254.745 becomes 254.
		red = (byte)rgb.X;
		green = (byte)rgb.Y;
		blue = (byte)rgb.Z;
	}
	/// <summary>
	/// Converts from YUV to RGB float
	/// </summary>
	/// <param name="y"></param>
	/// <param name="u"></param>
	/// <param name="v"></param>
	/// <param name="red"></param>
	/// <param name="green"></param>
	/// <param name="blue"></param>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static void YuvToRgbFloats(float y, float u, float v, out float red, out float green, out float blue)
	{
		YuvVectorToRgb(new Vector3(y, u, v), out RgbColor vec);

		vec.GetFloats(out var r, out var g, out var b);
		red = r;
		green = g;
		blue = b;
	}
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static void YuvVectorToRgb(Vector3 yuv, out RgbColor thiz)
	{
		// Reverses RgbVectorToYuv. Stored (0, 0.5, 0.5) becomes (0, 0.436, 0.615) after
		// VectorFactor and then raw (0, 0, 0) after YUVOffset.
		yuv *= VectorFactor;
		yuv -= YUVOffset;

		// The clamp keeps every channel in [0, 1] before the bits are reinterpreted as RgbColor,
		// so out-of-range YUV comes back saturated.
		thiz = Unsafe.BitCast<Vector3, RgbColor>(Vector3.Clamp(Matrix3x3.TransformVector(YuvToRgbMatrix, yuv), Vector3.Zero, Vector3.One));
	}

	public unsafe Span<float> ComponentSpan
	{
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		get
		{
			// Starts at vector.X and covers three floats, so writes through the span change this
			// instance.
			return MemoryMarshal.CreateSpan(ref vector.X, 3);
		}
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public override bool Equals(object? obj)
	{
		if (obj is YuvColor t)
		{
			return Equals(t);
		}
		return false;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public bool Equals(YuvColor other)
	{
		// Components are compared after scaling by 65535 and truncating to int, so values in the
		// same 1/65535 step count as equal.
		return ((int)(y * ushort.MaxValue)).Equals((int)(other.y * ushort.MaxValue)) &&
			((int)(v * ushort.MaxValue)).Equals((int)(other.v * ushort.MaxValue)) &&
			((int)(u * ushort.MaxValue)).Equals((int)(other.u * ushort.MaxValue));
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public override int GetHashCode()
	{
		unchecked
		{
			// Uses the same truncated integers as Equals, so equal colors hash alike. y goes into
			// the high bits, v into the low bits, and u is XORed in shifted by 8.
			return (((int)(y * ushort.MaxValue) << 16) | (int)(v * ushort.MaxValue)) ^ ((int)(u * ushort.MaxValue) << 8);
		}
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsEqual(YuvColor left, YuvColor right)
	{
		return left.Equals(right);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsNotEqual(YuvColor left, YuvColor right)
	{
		return !left.Equals(right);
	}

	/// <summary>
	/// Returns the component-wise average of the two colors
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static YuvColor Midpoint(YuvColor left, YuvColor right)
	{
		// Averaging the normalized values matches averaging raw YUV, since normalization only adds
		// and scales each component.
		return new(((left.y + right.y) * .5f), ((left.u + right.u) * .5f), ((left.v + right.v) * .5f));
	}
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static YuvColor FromRgba(RgbaColor color)
	{
		Vector3 yuv = default;
		// The RgbaColor's alpha is dropped.
		RgbToYuv(color.RValue, color.GValue, color.BValue, out yuv.X, out yuv.Y, out yuv.Z);
		return new(yuv);
	}
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static YuvColor FromRgb(RgbColor color)
	{
		return FromColorStruct<RgbColor>(color);
	}
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static RgbaColor ToRgba(YuvColor color)
	{
		Vector3 rgb = default;
		YuvToRgbFloats(color.y, color.u, color.v, out rgb.X, out rgb.Y, out rgb.Z);
		// Alpha is always 1.
		return new RgbaColor(rgb, 1f);
	}
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static YuvColor FromDrawingColor(Color col)
	{
		Vector3 yuv = default;
		RgbBytesToYuv(col.R, col.G, col.B, out yuv.X, out yuv.Y, out yuv.Z);
		return new(yuv);
	}
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Color ToDrawingColor(YuvColor d3)
	{
		YuvToRgbBytes(d3.y, d3.u, d3.v, out byte rr, out byte gr, out byte br);
		// Alpha is fixed at 255, and the conversion in the line above drops the source alpha.
		return Color.FromArgb(255, rr, gr, br);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsRgbEqual(YuvColor yuv, RgbColor rgb)
	{
		// Compares the clamped RGB values, so this can be true when Equals is false.
		return RgbColor.IsEqual(yuv.Rgb, rgb);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsRgbNotEqual(YuvColor yuv, RgbColor rgb)
	{
		return RgbColor.IsNotEqual(yuv.Rgb, rgb);
	}
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static YuvColor FromTuple((float y, float u, float v) tupleValue)
	{
		// Stores the tuple as given, with no normalization.
		return new(tupleValue.y, tupleValue.u, tupleValue.v);
	}
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static (float y, float u, float v) ToTuple(YuvColor yuv)
	{
		return new(yuv.y, yuv.u, yuv.v);
	}
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool TryFromSpan(ReadOnlySpan<float> floatValue, out YuvColor thisc)
	{
		thisc = default;
		// Fewer than three floats leaves the result at default and returns false. Floats after the
		// third are ignored.
		if (floatValue.Length < 3)
		{
			return false;
		}
		floatValue.Slice(0, 3).CopyTo(thisc.ComponentSpan);
		return true;
	}
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public bool ToFloatArray(Span<float> floatValue, out int amountOfFloatWritten)
	{
		amountOfFloatWritten = 0;
		// Nothing is written when the destination is shorter than three. Otherwise y, u and v are
		// copied in that order.
		if (floatValue.Length < 3)
		{
			return false;
		}
		ComponentSpan.CopyTo(floatValue);
		amountOfFloatWritten = 3;
		return true;
	}
	public static YuvColor Parse(string s, IFormatProvider? provider = null)
	{
		if (!ColorParser.TryParse<YuvColor, float>(s.AsSpan(), out YuvColor result, ",", provider))
		{
			// A failed parse returns default, with all components zero. TryParse can tell a
			// failure apart from a parsed zero color.
			return default;
		}
		return result;
	}
	public static bool TryParse(string s, IFormatProvider? provider, out YuvColor result)
	{
		return ColorParser.TryParse<YuvColor, float>(s.AsSpan(), out result, ",", provider);
	}
	public static YuvColor Parse(ReadOnlySpan<char> s, IFormatProvider? provider = null)
	{
		if (!ColorParser.TryParse<YuvColor, float>(s, out YuvColor result, ",", provider))
		{
			return default;
		}
		return result;
	}
	public static bool TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out YuvColor result)
	{
		return ColorParser.TryParse<YuvColor, float>(s, out result, ",", provider);
	}

    #region Interface members under the names this version gives them
    static ColorSet IProvider2.Default => GetColorSpace();
    /// <summary>
    /// The zero and one vectors bound the normalized form.
    /// </summary>
    static YuvColor IMinMaxValue<YuvColor>.MinValue => CreateYuvZero();
    static YuvColor IMinMaxValue<YuvColor>.MaxValue => CreateYuvOne();
    [UnscopedRef] ref Vector3 IVector3Tuple.Vector => ref YuvVectorRef;
    RgbColor IDescribedValue.Descriptor => Rgb;
    string IDescribedValue.Format(ColorFormat2 format, IFormatProvider provider) => ToString(format, provider);
    /// <summary>
    /// Expects a stored normalized vector, not raw YUV.
    /// </summary>
    static void IVector3Factory<YuvColor>.ConvertToRgb(Vector3 vector, out RgbColor color) => YuvVectorToRgb(vector, out color);
    static RgbaColor IFactory2<RgbaColor, YuvColor>.Create(YuvColor source) => ToRgba(source);
    static (float, float, float) IFactory2<(float, float, float), YuvColor>.Create(YuvColor source) => (((IVector3Tuple)source).Vector.X, ((IVector3Tuple)source).Vector.Y, ((IVector3Tuple)source).Vector.Z);
    static bool IParser<YuvColor, float>.TryFromSpan(ReadOnlySpan<float> text, out YuvColor result) => TryFromSpan(text, out result);
    /// <summary>
    /// The count is 3 on success and 0 when the span is too short.
    /// </summary>
    bool ISpanSearcher<float>.TryCopyTo(Span<float> span, out int index) => ToFloatArray(span, out index);
    #endregion
}
