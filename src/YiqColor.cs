using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit)]
public partial struct YiqColor : IPercentUnit, IProvider2, ISplittable, IVector3Factory<YiqColor>, IDescribedValue, IVector3Tuple, IColorChannels<float>, IBounded2, ISpanSearcher<float>, ITuple, IEquatable<YiqColor>, IFactory2<RgbaColor, YiqColor>, IFactory<RgbaColor, YiqColor>, IFactory2<(float, float, float), YiqColor>, IFactory<(float, float, float), YiqColor>, IMinMaxValue<YiqColor>, INamedTuple<YiqColor, float>, IAddOps<YiqColor, float>, IParser<YiqColor, float>, IColorAdd<YiqColor, float>, IParsable<YiqColor>, ISpanParsable<YiqColor>
{
	/// <summary>
	/// v overlaps y, i and q, so writing v sets all three at once, and Unsafe.As can reinterpret a
	/// Vector3 as this struct. Offsets 0, 4 and 8 match Vector3's X, Y and Z.
	/// </summary>
	[FieldOffset(0)] private Vector3 v;
	[FieldOffset(0)] private float y;
	[FieldOffset(4)] private float i;
	[FieldOffset(8)] private float q;

	#region StaticFields

	private static readonly ColorSet colorSpace = new ColorSet(Stage2.Yiq, IPercentUnit.PercentUnit,
		new CssLength(FeatureFlags.YiqI, FloatPair<float>.FromValueTuple((-0.59595f, 0.59595f)), null, 1f),
		new CssLength(FeatureFlags.YiqQ, FloatPair<float>.FromValueTuple((-0.522483f, 0.522483f)), null, 1f));
	private static readonly Vector3 Offset = new Vector3(0f, 0.59595f, 0.522483f);
	private static readonly Vector3 Scale = new Vector3(1f, 0.8389965f, 0.95696896f);
	/// <summary>
	/// The exact inverse of Scale, twice each offset. YiqVectorToRgb uses it to undo the
	/// normalization before it subtracts Offset.
	/// </summary>
	private static readonly Vector3 InverseScale = new Vector3(1f, 1.1919f, 1.044966f);
	public static readonly Matrix3x3 BasisMatrix = new Matrix3x3(Vector3.UnitX, new Vector3(0f, -0.54463905f, 0.83867055f), new Vector3(0f, 0.83867055f, 0.54463905f));
	private static readonly Matrix3x3 rgbToYiq = new Matrix3x3(Rec601Luma.Weights, new Vector3(0.5959378f, -0.27424026f, -0.32169753f), new Vector3(0.21152458f, -0.52248216f, 0.31095755f));
	/// <summary>
	/// Works on raw YIQ, so callers must first undo Scale and Offset, as YiqVectorToRgb does.
	/// </summary>
	private static readonly Matrix3x3 yiqToRgb = new Matrix3x3(1f, 0.9560843f, 0.62088853f, 1f, -0.27125874f, -0.64884496f, 1f, -1.1061419f, 1.7033092f);

	#endregion

	#region StaticProperties

	public static ColorSet GetColorSpace()
	{
		return colorSpace;
	}
	public static YiqColor CreateZero() { return new(Vector3.Zero); }
	public static YiqColor CreateOne() { return new(Vector3.One); }
	public static Matrix3x3 RgbToYiqMatrix
	{
		get
		{
			return rgbToYiq;
		}
	}
	public static Matrix3x3 YiqToRgbMatrix
	{
		get
		{
			return yiqToRgb;
		}
	}
	#endregion

	#region Components

	/// <summary>
	/// Returns a reference into this instance, so assigning through it changes y, i and q in place.
	/// UnscopedRef lets the reference escape the getter.
	/// </summary>
	public ref Vector3 VectorRef
	{
		[UnscopedRef]
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		get
		{
			return ref v;
		}
	}

	#endregion

	#region Constructors

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public YiqColor(float y, float i, float q)
	{
		// y, i and q share storage with v, so SkipInit only satisfies definite assignment. The v
		// assignment below supplies the real values.
		Unsafe.SkipInit(out this.y);
		Unsafe.SkipInit(out this.i);
		Unsafe.SkipInit(out this.q);
		v = new Vector3(y, i, q);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public YiqColor(Vector3 vector)
	{
		Unsafe.SkipInit(out y);
		Unsafe.SkipInit(out i);
		Unsafe.SkipInit(out q);
		v = vector;
	}

	#endregion

	#region IParser
	/// <summary>
	/// Formats the components separated by a comma
	/// </summary>
	public override string ToString()
	{
		// Uses the shared ColorFormat2.Angle preset with a null provider. The overload below takes
		// an explicit format and provider.
		ref readonly ColorFormat2 format = ref ColorFormat2.Angle;
		return format.Format<YiqColor>(y, i, q, null);
	}
	/// <summary>
	/// Formats the components with the given format
	/// </summary>
	public string ToString(ColorFormat2 format, IFormatProvider? provider = null)
	{
		return format.Format<YiqColor>(y, i, q, provider);
	}
	#endregion

	#region Conversions

	public RgbColor Rgb
	{
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		get
		{
			// Goes through YiqVectorToRgb, so the result is clamped to [0, 1] even when the stored
			// components are out of range.
			YiqToRgbFloats(y, i, q, out float red, out float green, out float blue);
			return new RgbColor(red, green, blue);
		}
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static YiqColor FromColorStruct<TColor>(TColor color) where TColor : struct, IPoint3D
	{
		RgbVectorToYiq(new Vector3(color.X, color.Y, color.Z), out YiqColor result);
		return result;
	}

	/// <summary>
	/// Converts from RGB bytes to YIQ
	/// </summary>
	/// <param name="r">Red</param>
	/// <param name="g">Green</param>
	/// <param name="b">Blue</param>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static void RgbBytesToYiq(byte r, byte g, byte b, out float y, out float i, out float q)
	{
		// Each byte is scaled to [0, 1] by 1/255, so 255 becomes 1 and 128 becomes about 0.502.
		RgbToYiq(r * (1f / byte.MaxValue), g * (1f / byte.MaxValue), b * (1f / byte.MaxValue), out y, out i, out q);
	}

	/// <summary>
	/// Converts from RGB to YIQ; normal
	/// </summary>
	/// <param name="r">Red</param>
	/// <param name="g">Green</param>
	/// <param name="b">Blue</param>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static void RgbToYiq(float r, float g, float b, out float y, out float i, out float q)
	{
		Vector3 color = new(r, g, b);

		var vec = Matrix3x3.TransformVector(RgbToYiqMatrix, color);

		y = vec.X;
		i = vec.Y;
		q = vec.Z;
		// This is the same normalization as Offset and Scale, written as literals, so both must
		// stay in step. Black gives raw (0, 0, 0), then I = 0.59595 × 0.8389965 ≈ 0.5 and Q =
		// 0.522483 × 0.95696896 ≈ 0.5, so stored black is (0, 0.5, 0.5).
		i = (i + 0.59595f) * 0.8389965f;
		q = (q + 0.522483f) * 0.95696896f;
	}
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static void RgbVectorToYiq(Vector3 rgb, out YiqColor thiz)
	{
		Vector3 vec = Matrix3x3.TransformVector(RgbToYiqMatrix, rgb);
		vec += Offset;
		vec *= Scale;
		// Offset is added before Scale is applied. Unsafe.As then reads the vector as a YiqColor,
		// which relies on v sitting at offset 0.
		thiz = Unsafe.As<Vector3, YiqColor>(ref vec);
	}

	/// <summary>
	/// Converts it back to bytes and sets the byte values accordingly
	/// </summary>
	/// <param name="r"></param>
	/// <param name="g"></param>
	/// <param name="b"></param>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static void YiqToRgbBytes(float y, float i, float q, out byte r, out byte g, out byte b)
	{
		Vector3 rgb = default;
		YiqToRgbFloats(y, i, q, out rgb.X, out rgb.Y, out rgb.Z);
		// Each channel is already clamped to [0, 1], so the product stays within [0, 255].
		rgb *= byte.MaxValue;

		// The casts truncate rather than round: 0.999 × 255 = 254.745 becomes 254.
		r = (byte)rgb.X;
		g = (byte)rgb.Y;
		b = (byte)rgb.Z;
	}

	/// <summary>
	/// Converts from YIQ to RGB float
	/// </summary>
	/// <param name="y"></param>
	/// <param name="i"></param>
	/// <param name="q"></param>
	/// <param name="r"></param>
	/// <param name="g"></param>
	/// <param name="b"></param>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static void YiqToRgbFloats(float y, float i, float q, out float r, out float g, out float b)
	{
		YiqVectorToRgb(new Vector3(y, i, q), out RgbColor vec);

		vec.GetFloats(out var red, out var green, out var blue);
		r = red;
		g = green;
		b = blue;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static void YiqVectorToRgb(Vector3 yiq, out RgbColor thiz)
	{
		// Undoes RgbToYiq in reverse order. Stored (0, 0.5, 0.5) becomes (0, 0.59595, 0.522483)
		// after InverseScale and then raw (0, 0, 0) after Offset.
		yiq *= InverseScale;
		yiq -= Offset;
		// The clamp limits every channel to [0, 1] before the bits are reinterpreted as RgbColor.
		// YIQ values outside the RGB range therefore come back saturated.
		thiz = Unsafe.BitCast<Vector3, RgbColor>(Vector3.Clamp(Matrix3x3.TransformVector(YiqToRgbMatrix, yiq), Vector3.Zero, Vector3.One));
	}

	#endregion

	#region EqualityMembers

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public override bool Equals(object? obj)
	{
		if (obj is YiqColor t)
		{
			return Equals(t);
		}
		return false;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public bool Equals(YiqColor other)
	{
		// Each component is multiplied by 65535 and truncated to int, so colors are equal when
		// every component falls in the same 1/65535 step. For example, 0.5 and 0.500001 both give
		// 32767.
		return ((int)(y * ushort.MaxValue)).Equals((int)(other.y * ushort.MaxValue)) &&
			((int)(q * ushort.MaxValue)).Equals((int)(other.q * ushort.MaxValue)) &&
			((int)(i * ushort.MaxValue)).Equals((int)(other.i * ushort.MaxValue));
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public override int GetHashCode()
	{
		unchecked
		{
			// Uses the same truncated integers as Equals, so colors that compare equal also hash
			// equally. y goes into the high bits, q into the low bits, and i is XORed in shifted
			// by 8.
			return (((int)(y * ushort.MaxValue) << 16) | (int)(q * ushort.MaxValue)) ^ ((int)(i * ushort.MaxValue) << 8);
		}
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsEqual(YiqColor a, YiqColor b)
	{
		return a.Equals(b);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsNotEqual(YiqColor a, YiqColor b)
	{
		return !a.Equals(b);
	}
	#endregion
	#region Methods

	/// <summary>
	/// Returns the component-wise average of the two colors
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static YiqColor Midpoint(YiqColor left, YiqColor right)
	{
		// Averages the stored values. Because normalization only adds and scales per component,
		// this matches averaging raw YIQ and then normalizing.
		return new(((left.y + right.y) * .5f), ((left.i + right.i) * .5f), ((left.q + right.q) * .5f));
	}
	#endregion

	#region Static Operations

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static YiqColor FromRgba(RgbaColor color)
	{
		Vector3 yiq = default;
		// Takes the scalar path, and the RgbaColor's alpha is dropped.
		RgbToYiq(color.RValue, color.GValue, color.BValue, out yiq.X, out yiq.Y, out yiq.Z);
		return new(yiq);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static YiqColor FromRgb(RgbColor color)
	{
		return FromColorStruct<RgbColor>(color);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static RgbaColor ToRgba(YiqColor color)
	{
		Vector3 rgb = default;
		YiqToRgbFloats(color.y, color.i, color.q, out rgb.X, out rgb.Y, out rgb.Z);
		// Alpha is always 1, since YIQ carries no alpha.
		return new RgbaColor(rgb, 1f);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static YiqColor FromDrawingColor(Color col)
	{
		Vector3 yiq = default;
		RgbBytesToYiq(col.R, col.G, col.B, out yiq.X, out yiq.Y, out yiq.Z);
		return new(yiq);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Color ToDrawingColor(YiqColor d3)
	{
		YiqToRgbBytes(d3.y, d3.i, d3.q, out byte rr, out byte gr, out byte br);
		// The Drawing color's alpha is fixed at 255.
		return Color.FromArgb(255, rr, gr, br);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsRgbEqual(YiqColor d3, RgbColor rgb)
	{
		// Compares the clamped RGB values, so two YIQ values that clamp to the same RGB match here
		// even when Equals says they differ.
		return RgbColor.IsEqual(d3.Rgb, rgb);
	}
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsRgbNotEqual(YiqColor d3, RgbColor rgb)
	{
		return RgbColor.IsNotEqual(d3.Rgb, rgb);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static YiqColor FromTuple((float y, float i, float q) tupleValue)
	{
		// Stores the tuple as given, with no normalization.
		return new(tupleValue.y, tupleValue.i, tupleValue.q);
	}
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static (float y, float i, float q) ToTuple(YiqColor a)
	{
		return new(a.y, a.i, a.q);
	}

	#endregion

	#region Spans

	/// <summary>
	/// Gets the three components as a span over the instance
	/// </summary>
	public unsafe Span<float> ComponentSpan
	{
		[UnscopedRef]
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		get
		{
			// The span covers v's three floats in place, so writing to it changes this instance.
			// TryFromSpan fills its result through it.
			return MemoryMarshal.CreateSpan(ref Unsafe.As<Vector3, float>(ref v), 3);
		}
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool TryFromSpan(ReadOnlySpan<float> floatValue, out YiqColor thisc)
	{
		thisc = default;
		// Fewer than three floats leaves the result at default and returns false. Any floats after
		// the third are ignored.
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
		// A destination shorter than three gets nothing written and a count of 0. Otherwise y, i
		// and q are copied in that order.
		if (floatValue.Length < 3)
		{
			return false;
		}
		ComponentSpan.CopyTo(floatValue);
		amountOfFloatWritten = 3;
		return true;
	}

	#endregion

	#region Parsing
	/// <summary>
	/// Expects the text with a comma
	/// </summary>
	/// <param name="s"></param>
	/// <param name="provider"></param>
	public static YiqColor Parse(string s, IFormatProvider? provider = null)
	{
		if (!ColorParser.TryParse<YiqColor, float>(s.AsSpan(), out YiqColor m, ",", provider))
		{
			// A failed parse returns default, with all components zero. TryParse can tell a
			// failure apart from a parsed zero color.
			return default;
		}
		return m;
	}

	/// <summary>
	/// Expects the text with a comma
	/// </summary>
	/// <param name="result"></param>
	/// <param name="s"></param>
	/// <param name="provider"></param>
	public static bool TryParse(string s, IFormatProvider? provider, out YiqColor result)
	{
		return ColorParser.TryParse<YiqColor, float>(s.AsSpan(), out result, ",", provider);
	}

	/// <summary>
	/// Expects the text with a comma
	/// </summary>
	/// <param name="s"></param>
	/// <param name="provider"></param>
	public static YiqColor Parse(ReadOnlySpan<char> s, IFormatProvider? provider = null)
	{
		if (!ColorParser.TryParse<YiqColor, float>(s, out YiqColor m, ",", provider))
		{
			return default;
		}
		return m;
	}

	/// <summary>
	/// Expects the text with a comma
	/// </summary>
	/// <param name="result"></param>
	/// <param name="s"></param>
	/// <param name="provider"></param>
	public static bool TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out YiqColor result)
	{
		return ColorParser.TryParse<YiqColor, float>(s, out result, ",", provider);
	}

	#endregion

    #region Interface members under the names this version gives them
    static ColorSet IProvider2.Default => GetColorSpace();
    /// <summary>
    /// The zero and one vectors are the bounds of the normalized form.
    /// </summary>
    static YiqColor IMinMaxValue<YiqColor>.MinValue => CreateZero();
    static YiqColor IMinMaxValue<YiqColor>.MaxValue => CreateOne();
    [UnscopedRef] ref Vector3 IVector3Tuple.Vector => ref VectorRef;
    RgbColor IDescribedValue.Descriptor => Rgb;
    string IDescribedValue.Format(ColorFormat2 format, IFormatProvider provider) => ToString(format, provider);
    /// <summary>
    /// Expects a stored normalized vector, because YiqVectorToRgb undoes Scale and Offset first.
    /// </summary>
    static void IVector3Factory<YiqColor>.ConvertToRgb(Vector3 vector, out RgbColor color) => YiqVectorToRgb(vector, out color);
    static RgbaColor IFactory2<RgbaColor, YiqColor>.Create(YiqColor source) => ToRgba(source);
    static (float, float, float) IFactory2<(float, float, float), YiqColor>.Create(YiqColor source) => (((IVector3Tuple)source).Vector.X, ((IVector3Tuple)source).Vector.Y, ((IVector3Tuple)source).Vector.Z);
    static bool IParser<YiqColor, float>.TryFromSpan(ReadOnlySpan<float> text, out YiqColor result) => TryFromSpan(text, out result);
    bool ISpanSearcher<float>.TryCopyTo(Span<float> span, out int index) => ToFloatArray(span, out index);
    #endregion
}
