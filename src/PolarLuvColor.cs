/*
 * Represents a CIE Luv color as normalized lightness, chroma and hue, and converts it to and from
 * RGB vectors, byte triplets, System.Drawing.Color, tuples, float spans and comma-separated text.
 * Vectors pass through ToVectorSpace and bytes through VectorToRgbSpace, both of which go to XYZ,
 * then Luv, then a polar vector of lightness, radius and angle. Initialize multiplies that polar
 * vector by scale and reinterprets the result as this struct. VectorToRgb reverses the path with
 * denormalizeScale. The three components and a Vector3 share the same twelve bytes, and that
 * shared layout is what makes the reinterpretation valid.
 */
using System;
using System.Text.Json.Serialization;

/// <summary>
/// A Luv color in polar form (lightness, chroma, hue), each component normalized to 0 to 1.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
public struct PolarLuvColor : IPolarCoordinates, IPercentRange, IProvider2, ISplittable, IHueRange, IVector3Factory<PolarLuvColor>, IDescribedValue, IVector3Tuple, IColorChannels<float>, IBounded2, ISpanSearcher<float>, System.Runtime.CompilerServices.ITuple, IEquatable<PolarLuvColor>, IFactory2<RgbaColor, PolarLuvColor>, IFactory<RgbaColor, PolarLuvColor>, IFactory2<ValueTuple<float, float, float>, PolarLuvColor>, IFactory<ValueTuple<float, float, float>, PolarLuvColor>, System.Numerics.IMinMaxValue<PolarLuvColor>, INamedTuple<PolarLuvColor, float>, IAddOps<PolarLuvColor, float>, IParser<PolarLuvColor, float>, IColorAdd<PolarLuvColor, float>, IParsable<PolarLuvColor>, ISpanParsable<PolarLuvColor>
{
	/// <summary>
	/// Overlaps the three component floats; Initialize depends on this layout to reinterpret a
	/// Vector3 as a color.
	/// </summary>
	[System.Runtime.InteropServices.FieldOffset(0)] private System.Numerics.Vector3 _vector;

	/// <summary>
	/// Offsets 0, 4 and 8 line up with X, Y and Z of the vector, so lightness is X, chroma is Y and
	/// hue is Z.
	/// </summary>
	[System.Runtime.InteropServices.FieldOffset(0)] private float _lightness;
	[System.Runtime.InteropServices.FieldOffset(4)] private float _chroma;
	[System.Runtime.InteropServices.FieldOffset(8)] private float _hue;

	/// <summary>
	/// Describes the components: lightness uses the shared percent range, chroma spans 0 to
	/// 179.07874 with factor 1, and hue spans the radian hue range, shown with "°" and 57.295776
	/// degrees per radian.
	/// </summary>
	private static readonly ColorSet metadata = new ColorSet(
		Stage2.PolarLuv,
		IPercentRange.PercentRange,
		new CssLength(FeatureFlags.PolarLuvChroma, new FloatPair<float>?(FloatPair<float>.FromValueTuple((0f, 179.07874f))), null, 1f),
		new CssLength(FeatureFlags.PolarLuvHue, new FloatPair<float>?(IPolarCoordinates.RadianHueRange), "°", 57.295776f));

	/// <summary>
	/// Factors that normalize lightness 0 to 100, chroma 0 to 179.07874 and hue in radians to 0 to 1.
	/// </summary>
	internal static readonly System.Numerics.Vector3 scale = new System.Numerics.Vector3(0.01f, 0.005584136f, 0.15915494f);

	/// <summary>
	/// Factors that turn the normalized components back into lightness, chroma and hue in radians.
	/// </summary>
	private static readonly System.Numerics.Vector3 denormalizeScale = new System.Numerics.Vector3(100f, 179.07874f, 6.2831855f);

	/// <summary>
	/// Returns the single shared metadata instance; IProvider2.Default is routed here.
	/// </summary>
	public static ColorSet MetadataAlt() => metadata;

	/// <summary>
	/// Zero in every component; used as IMinMaxValue.MinValue.
	/// </summary>
	public static PolarLuvColor Black => new(System.Numerics.Vector3.Zero);

	/// <summary>
	/// Lightness 1 with zero chroma and hue; used as IMinMaxValue.MaxValue.
	/// </summary>
	public static PolarLuvColor White => new(1f, 0f, 0f);

	/// <summary>
	/// Returns a reference to the struct's own vector, so edits through it change this value rather
	/// than a copy.
	/// </summary>
	public ref System.Numerics.Vector3 Components
	{
		[System.Diagnostics.CodeAnalysis.UnscopedRef]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		get => ref _vector;
	}

	/// <summary>
	/// Constructs a new <see cref="PolarLuvColor"/> with normalized values.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public PolarLuvColor(float lightness, float chroma, float hue)
	{
		// Stores the values unchanged, with no clamping or conversion.
		_vector = new(lightness, chroma, hue);
	}

	/// <summary>
	/// Constructs a new <see cref="PolarLuvColor"/> from normalized values.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public PolarLuvColor(System.Numerics.Vector3 value) => _vector = value;

	/// <summary>
	/// Uses the Angle format with no provider and no alpha.
	/// </summary>
	public override string ToString() => ColorFormat2.Angle.Format<PolarLuvColor>(_lightness, _chroma, _hue, null, default(float?));
	public string ToString(ColorFormat2 format, IFormatProvider provider = null) => format.Format<PolarLuvColor>(_lightness, _chroma, _hue, provider, default(float?));

	/// <summary>
	/// Gets the <see cref="RgbColor"/> representation.
	/// </summary>
	public RgbColor Rgb
	{
		// Runs the full conversion on each read; the RGB result is not stored.
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		get
		{
			float r, g, b;
			ToRgb(_lightness, _chroma, _hue, out r, out g, out b);
			return new RgbColor(r, g, b);
		}
	}

	#region Converters
	/// <summary>
	/// Copies the point's X, Y and Z into a Vector3 and converts it through Initialize; FromRgb
	/// uses this path.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static PolarLuvColor FromVector<T0>(T0 color)
		where T0 : struct, IPoint3D
	{
		PolarLuvColor result;
		Initialize(new System.Numerics.Vector3(color.X, color.Y, color.Z), out result);
		return result;
	}

	/// <summary>
	/// Converts from a [0, 255] byte RGB triplet to normalized lightness, chroma and hue.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static void FromRgbBytes(byte r, byte g, byte b,
		out float lightness, out float chroma, out float hue)
	{
		// Gets unnormalized lightness, radius and angle from the byte path.
		System.Numerics.Vector3 lch;
		VectorToRgbSpace(r, g, b, out lch);

		// Each factor equals the matching entry in scale, so the byte path and Initialize
		// normalize the same way; lightness 50 becomes 0.5 and a radius of 89.54 becomes about
		// 0.5.
		lightness = lch.X * 0.01f;
		chroma = lch.Y * 0.005584136f;
		hue = lch.Z * 0.15915494f;
	}

	/// <summary>
	/// Wraps Initialize and deconstructs the result, so its outputs are normalized components.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static void FromComponents(float x, float y, float z,
		out float lightness, out float chroma, out float hue)
	{
		// Filled by Initialize and then copied into the out parameters.
		PolarLuvColor color;
		Initialize(new System.Numerics.Vector3(x, y, z), out color);
		var temp = color; // out args cannot be used in lambdas.
		temp.Deconstruct(out lightness, out chroma, out hue);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static void Initialize(System.Numerics.Vector3 value, out PolarLuvColor result)
	{
		// ToVectorSpace produces lightness 0 to 100, the polar radius and the angle in radians.
		System.Numerics.Vector3 lch;
		ToVectorSpace(value, out lch);
		// Component-wise multiply by scale: lightness 100 becomes 1, chroma 179.07874 becomes
		// about 1, and an angle of π becomes 0.5.
		lch *= scale;

		// Reinterprets the twelve bytes of the vector as this struct with no copy of individual
		// fields; X, Y and Z land in lightness, chroma and hue because of the explicit offsets.
		result = System.Runtime.CompilerServices.Unsafe.As<System.Numerics.Vector3, PolarLuvColor>(ref lch);
	}

	/// <summary>
	/// Converts a [0, 255] byte RGB triplet to unnormalized lightness, chroma and hue in radians.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static void VectorToRgbSpace(byte r, byte g, byte b, out System.Numerics.Vector3 result)
	{
		// ColorConversions2.ToXyz takes the three bytes here, whereas ToVectorSpace passes a float
		// vector to the same-named method.
		System.Numerics.Vector3 xyz;
		// The XYZ result feeds the Luv conversion below.
		ColorConversions2.ToXyz(r, g, b, out xyz);
		System.Numerics.Vector3 luv;
		ColorLuv.XyzToLuv(xyz, out luv);
		// Shares the polar step with ToVectorSpace, so both paths give lightness, radius and angle
		// in the same order.
		ToPolarVector(luv, out result);
	}

	/// <summary>
	/// Converts an RGB vector to unnormalized lightness, chroma and hue in radians.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static void ToVectorSpace(System.Numerics.Vector3 rgb, out System.Numerics.Vector3 result)
	{
		// The same pipeline as VectorToRgbSpace, but it starts from a float vector instead of
		// three bytes.
		System.Numerics.Vector3 xyz;
		ColorConversions2.ToXyz(rgb, out xyz);
		System.Numerics.Vector3 luv;
		ColorLuv.XyzToLuv(xyz, out luv);
		ToPolarVector(luv, out result);
	}

	/// <summary>
	/// Turns an L, u, v vector into L, radius and angle; lightness passes through unchanged.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	private static void ToPolarVector(System.Numerics.Vector3 luv, out System.Numerics.Vector3 result)
	{
		// The object initializer fully assigns result, leaving Y and Z at zero, before its fields
		// are passed on as out arguments.
		result = new System.Numerics.Vector3 { X = luv.X };
		// The u and v components become the radius in Y and the angle in Z.
		IPolarCoordinates.ToPolar(luv.Y, luv.Z, out result.Y, out result.Z);
	}

	/// <summary>
	/// Converts from normalized components to a [0, 255] byte RGB representation.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static void ToRgbBytes(float lightness, float chroma, float hue,
		out byte R,
		out byte G,
		out byte B)
	{
		// Starting from default lets the vector's fields be passed directly as out arguments.
		System.Numerics.Vector3 rgb = default;
		ToRgb(
			lightness, chroma, hue,
			out rgb.X,
			out rgb.Y,
			out rgb.Z);

		// Each channel is scaled from the 0 to 1 range to the byte range, so 1 becomes 255.
		rgb *= byte.MaxValue; // * 255

		// The cast truncates the fraction, so a channel of 0.5 gives 127.5 and then 127.
		R = (byte)rgb.X;
		G = (byte)rgb.Y;
		B = (byte)rgb.Z;
	}

	/// <summary>
	/// Expects normalized components and returns float RGB channels taken from the converted
	/// RgbColor.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static void ToRgb(float lightness, float chroma, float hue,
		out float r, out float g, out float b)
	{
		// Filled by VectorToRgb, the single conversion that every outgoing path uses.
		RgbColor rgb;
		VectorToRgb(new System.Numerics.Vector3(lightness, chroma, hue), out rgb);

		var temp = rgb; // out args cannot be used in lambdas.
		temp.GetFloats(out r, out g, out b);
	}

	/// <summary>
	/// IVector3Factory.ConvertToRgb forwards here, so the vector must hold normalized components.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static void VectorToRgb(System.Numerics.Vector3 value, out RgbColor result)
	{
		System.Numerics.Vector3 luv;
		// TransformPolar is given denormalizeScale, which restores lightness 0 to 100, chroma up
		// to 179.07874 and hue in radians, before LuvVectorToXyzRaw produces the RgbColor.
		IPolarCoordinates.TransformPolar(value, denormalizeScale, out luv);
		ColorLuv.LuvVectorToXyzRaw(luv, out result);
	}
	#endregion

	/// <inheritdoc />
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public override bool Equals(object obj) => obj is PolarLuvColor other && Equals(other);

	/// <summary>
	/// Two colors are equal if all their components are the same to 1/65535.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public bool Equals(PolarLuvColor other) =>
	(
		((int)(_lightness * 65535)).Equals((int)(other._lightness * 65535))
		&& ((int)(_chroma * 65535)).Equals((int)(other._chroma * 65535))
		&& ((int)(_hue * 65535)).Equals((int)(other._hue * 65535))
	);

	/// <inheritdoc />
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public override int GetHashCode() =>
	(
		((int)(_lightness * 65535) << 16 | (int)(_chroma * 65535))
		^ ((int)(_hue * 65535) << 8)
	);

	#region Equal, NotEqual
	/// <summary>
	/// Equals compares each component after truncating it times 65535 to an int, so a difference
	/// smaller than one step of 1/65535 can compare equal; GetHashCode uses the same ints, so
	/// values that compare equal hash alike.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static bool Equal(PolarLuvColor lhs, PolarLuvColor rhs) => lhs.Equals(rhs);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static bool NotEqual(PolarLuvColor lhs, PolarLuvColor rhs) => !lhs.Equals(rhs);
	#endregion

	/// <summary>
	/// Gets a new color, midway from one to another.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static PolarLuvColor Midpoint(PolarLuvColor lhs, PolarLuvColor rhs) =>
	(
		new(
			(lhs._lightness + rhs._lightness) * 0.5f,
			(lhs._chroma + rhs._chroma) * 0.5f,
			(lhs._hue + rhs._hue) * 0.5f)
	);

	/// <summary>
	/// Reads only RValue, GValue and BValue; the alpha of the input is dropped.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static PolarLuvColor FromVector4(RgbaColor color)
	{
		System.Numerics.Vector3 value = default;
		FromComponents(color.RValue, color.GValue, color.BValue,
			out value.X,
			out value.Y,
			out value.Z);

		return new(value);
	}

	/// <summary>
	/// Delegates to the generic FromVector through RgbColor's X, Y and Z.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static PolarLuvColor FromRgb(RgbColor color) => FromVector<RgbColor>(color);

	/// <summary>
	/// Converts through ToRgb and wraps the channels with alpha 1, since this type holds no alpha.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static RgbaColor ToVector4(PolarLuvColor value)
	{
		System.Numerics.Vector3 rgb = default;
		ToRgb(value._lightness, value._chroma, value._hue,
			out rgb.X,
			out rgb.Y,
			out rgb.Z);
		return new RgbaColor(rgb, 1f);
	}

	/// <summary>
	/// Uses the byte conversion path; the Color's alpha is not read.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static PolarLuvColor FromColor(System.Drawing.Color color)
	{
		System.Numerics.Vector3 value = default;
		FromRgbBytes(color.R, color.G, color.B,
			out value.X,
			out value.Y,
			out value.Z);
		return new(value);
	}

	/// <summary>
	/// Goes through ToRgbBytes, so the channels are scaled by 255 and truncated.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static System.Drawing.Color ToColor(PolarLuvColor value)
	{
		byte r, g, b;
		ToRgbBytes(
			value._lightness,
			value._chroma,
			value._hue,
			out r,
			out g,
			out b);

		// Alpha is always 255 in the result.
		return System.Drawing.Color.FromArgb(byte.MaxValue, r, g, b);
	}

	/// <summary>
	/// Copies the components out in lightness, chroma, hue order; FromComponents relies on it.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public void Deconstruct(out float lightness, out float chroma, out float hue)
	{
		lightness = _lightness;
		chroma = _chroma;
		hue = _hue;
	}

	#region RgbColor comparison

	/// <summary>
	/// Determines if the color's RGB representation is equal to an <see cref="RgbColor"/>.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static bool EqualsRgb(PolarLuvColor lhs, RgbColor rhs) => RgbColor.IsEqual(lhs.Rgb, rhs);

	/// <summary>
	/// Determines if the color's RGB representation differs from an <see cref="RgbColor"/>.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static bool NotEqualsRgb(PolarLuvColor lhs, RgbColor rhs) => RgbColor.IsNotEqual(lhs.Rgb, rhs);

	#endregion

	#region Tuple conversion

	/// <summary>
	/// Stores the tuple items as normalized components with no conversion, the inverse of ToTuple.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static PolarLuvColor FromTuple(ValueTuple<float, float, float> other) =>
	(
		new(other.Item1, other.Item2, other.Item3)
	);

	/// <summary>
	/// Returns the components in lightness, chroma, hue order, matching FromTuple.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static ValueTuple<float, float, float> ToTuple(PolarLuvColor other) =>
	(
		(other._lightness, other._chroma, other._hue)
	);

	#endregion

	/// <summary>
	/// A three-float span over this struct's storage; writing through it changes the instance it
	/// was taken from.
	/// </summary>
	public unsafe Span<float> ComponentSpan
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		get => System.Runtime.InteropServices.MemoryMarshal.CreateSpan(ref System.Runtime.CompilerServices.Unsafe.As<System.Numerics.Vector3, float>(ref _vector), 3);
	}

	/// <summary>
	/// Fills a color directly from normalized floats; IParser.TryFromSpan forwards here.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static bool TryFromSpan(ReadOnlySpan<float> s, out PolarLuvColor result)
	{
		// Set first so result is all zero when the span is too short.
		result = default;
		if (s.Length < 3) return false;
		// Copies only the first three floats; any floats after them are ignored.
		s.Slice(0, 3).CopyTo(result.ComponentSpan);
		return true;
	}

	/// <summary>
	/// Succeeds only with room for three floats; on failure the count stays 0 and nothing is
	/// written.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public bool TryCopyTo(Span<float> destination, out int countElementsWritten)
	{
		countElementsWritten = 0;
		if (destination.Length < 3) return false;
		ComponentSpan.CopyTo(destination);
		countElementsWritten = 3;
		return true;
	}

	/// <summary>
	/// Parses comma-separated numbers with the given provider; failure returns the all-zero default
	/// instead of throwing.
	/// </summary>
	public static PolarLuvColor Parse(string s, IFormatProvider provider = default) => !ColorParser.TryParse<PolarLuvColor, float>(s.AsSpan(), out var _0, ",", provider, default, default, default, 0f) ? default : _0;

	/// <summary>
	/// Reports failure through its return value, with result holding whatever ColorParser leaves in
	/// it.
	/// </summary>
	public static bool TryParse(string s, IFormatProvider provider, out PolarLuvColor result) => ColorParser.TryParse<PolarLuvColor, float>(s.AsSpan(), out result, ",", provider, default, default, default, 0f);

	/// <summary>
	/// The span overload of Parse; an unparsable span also yields the all-zero color.
	/// </summary>
	public static PolarLuvColor Parse(ReadOnlySpan<char> s, IFormatProvider provider = default) => !ColorParser.TryParse<PolarLuvColor, float>(s, out var _0, ",", provider, default, default, default, 0f) ? default : _0;

	/// <summary>
	/// Reads the span directly, with the same comma separator and arguments as the string overload.
	/// </summary>
	public static bool TryParse(ReadOnlySpan<char> s, IFormatProvider provider, out PolarLuvColor result) => ColorParser.TryParse<PolarLuvColor, float>(s, out result, ",", provider, default, default, default, 0f);

    #region Interface members under the names this version gives them
    /// <summary>
    /// Explicit interface members map each interface member onto the public member that does the
    /// work.
    /// </summary>
    static ColorSet IProvider2.Default => MetadataAlt();
    static PolarLuvColor System.Numerics.IMinMaxValue<PolarLuvColor>.MinValue => Black;
    static PolarLuvColor System.Numerics.IMinMaxValue<PolarLuvColor>.MaxValue => White;
    /// <summary>
    /// Returns the same reference as Components, so writes through the interface edit this
    /// instance.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.UnscopedRef] ref System.Numerics.Vector3 IVector3Tuple.Vector => ref Components;
    RgbColor IDescribedValue.Descriptor => Rgb;
    string IDescribedValue.Format(ColorFormat2 format, IFormatProvider provider) => ToString(format, provider);
    static void IVector3Factory<PolarLuvColor>.ConvertToRgb(System.Numerics.Vector3 vector, out RgbColor color) => VectorToRgb(vector, out color);
    static RgbaColor IFactory2<RgbaColor, PolarLuvColor>.Create(PolarLuvColor source) => ToVector4(source);
    static (float, float, float) IFactory2<(float, float, float), PolarLuvColor>.Create(PolarLuvColor source) => ToTuple(source);
    /// <summary>
    /// Forwards to TryFromSpan, which requires at least three floats.
    /// </summary>
    static bool IParser<PolarLuvColor, float>.TryFromSpan(ReadOnlySpan<float> text, out PolarLuvColor result) => TryFromSpan(text, out result);
    /// <summary>
    /// The index argument receives the count written, which is 3 or 0.
    /// </summary>
    bool ISpanSearcher<float>.TryCopyTo(Span<float> span, out int index) => TryCopyTo(span, out index);
    #endregion
}
