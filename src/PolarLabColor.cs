/*
 * Represents a CIE Lab color as normalized lightness, chroma and hue, and converts it to and from
 * RGB vectors, byte triplets, System.Drawing.Color, tuples, float spans and comma-separated text.
 * Incoming colors go through Initialize or FromRgbBytes: lightness is divided by 100, and the a/b
 * pair is turned into a radius and an angle that are divided by 133.814 and by 2π. Outgoing colors
 * take the reverse path through VectorToRgb, which multiplies by denormalizeScale before the Lab
 * conversion. The three components and a Vector3 share the same twelve bytes, so the span, ref and
 * field views always read and write the same storage.
 */
using System;
using System.Text.Json.Serialization;

/// <summary>
/// A Lab color in polar form (lightness, chroma, hue), each component normalized to 0 to 1.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
public struct PolarLabColor : IPolarCoordinates, IPercentRange, IProvider2, ISplittable, IHueRange, IVector3Factory<PolarLabColor>, IDescribedValue, IVector3Tuple, IColorChannels<float>, IBounded2, ISpanSearcher<float>, System.Runtime.CompilerServices.ITuple, IEquatable<PolarLabColor>, IFactory2<RgbaColor, PolarLabColor>, IFactory<RgbaColor, PolarLabColor>, IFactory2<ValueTuple<float, float, float>, PolarLabColor>, IFactory<ValueTuple<float, float, float>, PolarLabColor>, System.Numerics.IMinMaxValue<PolarLabColor>, INamedTuple<PolarLabColor, float>, IAddOps<PolarLabColor, float>, IParser<PolarLabColor, float>, IColorAdd<PolarLabColor, float>, IParsable<PolarLabColor>, ISpanParsable<PolarLabColor>
{
	/// <summary>
	/// The explicit layout puts this vector at offset 0, overlapping the three component floats
	/// below, so a write through either view is seen by the other.
	/// </summary>
	[System.Runtime.InteropServices.FieldOffset(0)] private System.Numerics.Vector3 _vector;

	/// <summary>
	/// Offsets 0, 4 and 8 match the Vector3's X, Y and Z, so lightness is X, chroma is Y and hue is
	/// Z.
	/// </summary>
	[System.Runtime.InteropServices.FieldOffset(0)] private float _lightness;
	[System.Runtime.InteropServices.FieldOffset(4)] private float _chroma;
	[System.Runtime.InteropServices.FieldOffset(8)] private float _hue;

	/// <summary>
	/// Describes the components: lightness uses the shared percent range, chroma spans 0 to 133.814
	/// with factor 1, and hue spans the radian hue range, shown with a "°" unit and the factor
	/// 57.295776, which is degrees per radian.
	/// </summary>
	private static readonly ColorSet metadata = new ColorSet(
		Stage2.PolarLab,
		IPercentRange.PercentRange,
		new CssLength(FeatureFlags.PolarLabChroma, new FloatPair<float>?(FloatPair<float>.FromValueTuple((0f, 133.814f))), null, 1f),
		new CssLength(FeatureFlags.PolarLabHue, new FloatPair<float>?(IPolarCoordinates.RadianHueRange), "°", 57.295776f));

	/// <summary>
	/// Factors that turn the normalized components into lightness 0 to 100, chroma 0 to 133.814 and hue in radians.
	/// </summary>
	private static readonly System.Numerics.Vector3 denormalizeScale = new System.Numerics.Vector3(100f, 133.814f, 6.2831855f);

	/// <summary>
	/// Returns the one shared instance; IProvider2.Default reads it through this method.
	/// </summary>
	public static ColorSet Metadata() => metadata;

	/// <summary>
	/// All three components are zero; IMinMaxValue.MinValue returns this value.
	/// </summary>
	public static PolarLabColor Black => new(System.Numerics.Vector3.Zero);

	/// <summary>
	/// Full lightness with zero chroma and hue; IMinMaxValue.MaxValue returns this value.
	/// </summary>
	public static PolarLabColor White => new(1f, 0f, 0f);

	/// <summary>
	/// Returns a reference into this struct's own storage, so assigning through it changes the
	/// color in place rather than a copy.
	/// </summary>
	public ref System.Numerics.Vector3 Components
	{
		[System.Diagnostics.CodeAnalysis.UnscopedRef]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		get => ref _vector;
	}

	/// <summary>
	/// Constructs a new <see cref="PolarLabColor"/> with normalized values.
	/// </summary>
	/// <param name="lightness">The lightness, 0 to 1.</param>
	/// <param name="chroma">The chroma, 0 to 1.</param>
	/// <param name="hue">The hue, 0 to 1.</param>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public PolarLabColor(float lightness, float chroma, float hue)
	{
		// Values are stored exactly as given; nothing here clamps or rescales them.
		_vector = new(lightness, chroma, hue);
	}

	/// <summary>
	/// Constructs a new <see cref="PolarLabColor"/> from normalized values.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public PolarLabColor(System.Numerics.Vector3 value) => _vector = value;

	/// <summary>
	/// Write-only; it replaces just the first float, which Initialize relies on to fill the color
	/// one component at a time.
	/// </summary>
	public float Lightness
	{
		set => _lightness = value;
	}

	public float Chroma
	{
		set => _chroma = value;
	}

	/// <summary>
	/// The only component with both a getter and a setter here; it reads and writes the Z slot of
	/// the shared vector.
	/// </summary>
	[JsonPropertyName("")]
	public float Hue
	{
		get => _hue;
		set => _hue = value;
	}

	/// <summary>
	/// Formats with the Angle format, no format provider and no alpha value.
	/// </summary>
	public override string ToString() => ColorFormat2.Angle.Format<PolarLabColor>(_lightness, _chroma, _hue, null, default(float?));
	public string ToString(ColorFormat2 format, IFormatProvider provider = null) => format.Format<PolarLabColor>(_lightness, _chroma, _hue, provider, default(float?));

	/// <summary>
	/// Gets the <see cref="RgbColor"/> representation.
	/// </summary>
	public RgbColor Rgb
	{
		// Converts again on every read; nothing is cached, so repeated reads repeat the full
		// conversion.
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
	/// Copies X, Y and Z into a Vector3 and sends it through Initialize; FromRgb reaches the
	/// conversion this way.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static PolarLabColor FromVector<T0>(T0 color)
		where T0 : struct, IPoint3D
	{
		PolarLabColor result;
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
		// LabColor.RgbBytesToXyz fills a vector whose X is taken as lightness on a 0 to 100 scale,
		// so 50 becomes 0.5.
		System.Numerics.Vector3 lab;
		LabColor.RgbBytesToXyz(r, g, b, out lab);
		lightness = lab.X * 0.01f;

		float radius, angle;
		// The Y and Z components become a radius and an angle; the factors below are 1/133.814 and
		// 1/(2π), so a radius of 66.907 gives chroma 0.5 and an angle of π gives hue 0.5.
		IPolarCoordinates.ToPolar(lab.Y, lab.Z, out radius, out angle);
		chroma = radius * 0.00747306f;
		hue = angle * 0.15915494f;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static void FromComponents(float x, float y, float z,
		out float lightness, out float chroma, out float hue)
	{
		// Converts through Initialize and then copies the three normalized components out by
		// deconstructing the result.
		PolarLabColor color;
		Initialize(new System.Numerics.Vector3(x, y, z), out color);
		var temp = color; // out args cannot be used in lambdas.
		temp.Deconstruct(out lightness, out chroma, out hue);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static void Initialize(System.Numerics.Vector3 value, out PolarLabColor result)
	{
		System.Numerics.Vector3 lab;
		// The input vector goes to LabColor.XyzToLab as it is; the X, Y and Z of its output are
		// read as L, a and b below.
		LabColor.XyzToLab(value, out lab);

		// An out struct must be fully assigned before its property setters can run; Black supplies
		// zeros for all three fields first.
		result = Black;
		// Lightness 0 to 100 is scaled to 0 to 1, so an L of 75 is stored as 0.75.
		result.Lightness = lab.X * 0.01f;

		float radius, angle;
		IPolarCoordinates.ToPolar(lab.Y, lab.Z, out radius, out angle);
		// The same normalization as in FromRgbBytes: the radius is divided by 133.814 and the
		// angle by 2π.
		result.Chroma = radius * 0.00747306f;
		result.Hue = angle * 0.15915494f;
	}

	/// <summary>
	/// Converts from normalized components to a [0, 255] byte RGB representation.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static void ToRgbBytes(float lightness, float chroma, float hue,
		out byte r, out byte g, out byte b)
	{
		// Starts from default so the vector is definitely assigned before its fields are passed as
		// out arguments.
		System.Numerics.Vector3 rgb = default;
		ToRgb(lightness, chroma, hue,
			out rgb.X,
			out rgb.Y,
			out rgb.Z);

		// Clamping keeps every channel in 0 to 1 before the byte conversion; 1.2 becomes 255 and
		// -0.1 becomes 0.
		rgb = System.Numerics.Vector3.Clamp(rgb, System.Numerics.Vector3.Zero, System.Numerics.Vector3.One);
		rgb *= 255f;

		// The cast truncates toward zero, so a channel of 0.5 gives 127.5 and then 127.
		r = (byte)rgb.X;
		g = (byte)rgb.Y;
		b = (byte)rgb.Z;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static void ToRgb(float lightness, float chroma, float hue,
		out float r, out float g, out float b)
	{
		RgbColor rgb;
		// Packs the three normalized floats into a vector and reuses the single VectorToRgb
		// conversion.
		VectorToRgb(new System.Numerics.Vector3(lightness, chroma, hue), out rgb);
		var temp = rgb; // out args cannot be used in lambdas.
		temp.GetFloats(out r, out g, out b);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static void VectorToRgb(System.Numerics.Vector3 value, out RgbColor result)
	{
		System.Numerics.Vector3 lab;
		// TransformPolar receives the normalized vector together with denormalizeScale, which
		// restores lightness 0 to 100, chroma up to 133.814 and hue in radians;
		// LabVectorToXyzValue then produces the RgbColor.
		IPolarCoordinates.TransformPolar(value, denormalizeScale, out lab);
		LabColor.LabVectorToXyzValue(lab, out result);
	}
	#endregion

	/// <inheritdoc />
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public override bool Equals(object obj) => obj is PolarLabColor other && Equals(other);

	/// <summary>
	/// Two colors are equal if all their components are the same to 1/65535.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public bool Equals(PolarLabColor other) =>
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
	/// Equals truncates each component times 65535 to an int and compares those ints, so 0.5 and
	/// 0.500005 both give 32767 and are equal; GetHashCode combines the same truncated ints, which
	/// keeps hashes in step with equality.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static bool Equal(PolarLabColor lhs, PolarLabColor rhs) => lhs.Equals(rhs);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static bool NotEqual(PolarLabColor lhs, PolarLabColor rhs) => !lhs.Equals(rhs);
	#endregion

	/// <summary>
	/// Gets a new color, midway from one to another.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static PolarLabColor Midpoint(PolarLabColor lhs, PolarLabColor rhs) =>
	(
		new(
			(lhs._lightness + rhs._lightness) * 0.5f,
			(lhs._chroma + rhs._chroma) * 0.5f,
			(lhs._hue + rhs._hue) * 0.5f)
	);

	/// <summary>
	/// Only RValue, GValue and BValue are read, so the alpha of the input is discarded.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static PolarLabColor FromVector4(RgbaColor color)
	{
		System.Numerics.Vector3 value = default;
		FromComponents(color.RValue, color.GValue, color.BValue,
			out value.X,
			out value.Y,
			out value.Z);

		return new(value);
	}

	/// <summary>
	/// Delegates to the generic FromVector, which reads RgbColor through its X, Y and Z.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static PolarLabColor FromRgb(RgbColor color) => FromVector<RgbColor>(color);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static RgbaColor ToVector4(PolarLabColor value)
	{
		System.Numerics.Vector3 rgb = default;
		ToRgb(value._lightness, value._chroma, value._hue,
			out rgb.X,
			out rgb.Y,
			out rgb.Z);
		// Alpha is always 1, because this type stores no alpha.
		return new RgbaColor(rgb, 1f);
	}

	/// <summary>
	/// Takes the byte path through FromRgbBytes; the Color's alpha is not read.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static PolarLabColor FromColor(System.Drawing.Color color)
	{
		System.Numerics.Vector3 value = default;
		FromRgbBytes(color.R, color.G, color.B,
			out value.X,
			out value.Y,
			out value.Z);
		return new(value);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static System.Drawing.Color ToColor(PolarLabColor value)
	{
		byte r, g, b;
		ToRgbBytes(value._lightness, value._chroma, value._hue,
			out r,
			out g,
			out b);
		// The result is always fully opaque, whatever the color.
		return System.Drawing.Color.FromArgb(byte.MaxValue, r, g, b);
	}

	/// <summary>
	/// Used by FromComponents to copy the normalized components out of a temporary value.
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
	public static bool EqualsRgb(PolarLabColor lhs, RgbColor rhs) => RgbColor.IsEqual(lhs.Rgb, rhs);

	/// <summary>
	/// Determines if the color's RGB representation differs from an <see cref="RgbColor"/>.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static bool NotEqualsRgb(PolarLabColor lhs, RgbColor rhs) => RgbColor.IsNotEqual(lhs.Rgb, rhs);

	#endregion

	#region Tuple conversion

	/// <summary>
	/// The tuple items are stored as normalized components without conversion, so FromTuple and
	/// ToTuple round-trip exactly.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static PolarLabColor FromTuple(ValueTuple<float, float, float> other) =>
	(
		new(other.Item1, other.Item2, other.Item3)
	);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static ValueTuple<float, float, float> ToTuple(PolarLabColor other) =>
	(
		(other._lightness, other._chroma, other._hue)
	);

	#endregion

	/// <summary>
	/// A three-float span over this struct's own fields; on a copy of the struct it covers that
	/// copy's storage.
	/// </summary>
	public unsafe Span<float> ComponentSpan
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		get => System.Runtime.InteropServices.MemoryMarshal.CreateSpan(ref System.Runtime.CompilerServices.Unsafe.As<System.Numerics.Vector3, float>(ref _vector), 3);
	}

	/// <summary>
	/// Reads a color straight from normalized floats; IParser.TryFromSpan forwards here.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public static bool TryFromSpan(ReadOnlySpan<float> s, out PolarLabColor result)
	{
		result = default;
		// A span shorter than three floats fails and leaves result at default (all zero); any
		// floats after the third are ignored.
		if (s.Length < 3) return false;
		s.Slice(0, 3).CopyTo(result.ComponentSpan);
		return true;
	}

	/// <summary>
	/// Writes lightness, chroma and hue in that order into the first three slots.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public bool TryCopyTo(Span<float> destination, out int countElementsWritten)
	{
		countElementsWritten = 0;
		// If the destination has fewer than three slots, nothing is written and the count stays 0.
		if (destination.Length < 3) return false;
		ComponentSpan.CopyTo(destination);
		countElementsWritten = 3;
		return true;
	}

	/// <summary>
	/// Parses a comma-separated string as a [0, 1] polar Lab value.
	/// </summary>
	/// <param name="s">The string to parse.</param>
	/// <param name="provider">The format provider for the numbers.</param>
	/// <returns>The parsed color.</returns>
	public static PolarLabColor Parse(string s, IFormatProvider provider = default) => !ColorParser.TryParse<PolarLabColor, float>(s.AsSpan(), out var _0, ",", provider, default, default, default, 0f) ? default : _0;

	/// <summary>
	/// Splits the text at commas and reads numbers with the given provider; unlike Parse, which
	/// returns an all-zero color on failure, it reports failure through the return value.
	/// </summary>
	public static bool TryParse(string s, IFormatProvider provider, out PolarLabColor result) => ColorParser.TryParse<PolarLabColor, float>(s.AsSpan(), out result, ",", provider, default, default, default, 0f);

	/// <summary>
	/// Parses a comma-separated string as a [0, 1] polar Lab value.
	/// </summary>
	/// <param name="s">The string to parse.</param>
	/// <param name="provider">The format provider for the numbers.</param>
	/// <returns>The parsed color.</returns>
	public static PolarLabColor Parse(ReadOnlySpan<char> s, IFormatProvider provider = default) => !ColorParser.TryParse<PolarLabColor, float>(s, out var _0, ",", provider, default, default, default, 0f) ? default : _0;

	/// <summary>
	/// Same as the string overload, but it reads the span directly without wrapping it first.
	/// </summary>
	public static bool TryParse(ReadOnlySpan<char> s, IFormatProvider provider, out PolarLabColor result) => ColorParser.TryParse<PolarLabColor, float>(s, out result, ",", provider, default, default, default, 0f);

    #region Interface members under the names this version gives them
    /// <summary>
    /// Each member below maps an interface member onto the public member that does the work, so
    /// changes belong in those public members.
    /// </summary>
    static ColorSet IProvider2.Default => Metadata();
    static PolarLabColor System.Numerics.IMinMaxValue<PolarLabColor>.MinValue => Black;
    static PolarLabColor System.Numerics.IMinMaxValue<PolarLabColor>.MaxValue => White;
    /// <summary>
    /// Hands out the same reference as Components, so writes through the interface change this
    /// instance.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.UnscopedRef] ref System.Numerics.Vector3 IVector3Tuple.Vector => ref Components;
    RgbColor IDescribedValue.Descriptor => Rgb;
    string IDescribedValue.Format(ColorFormat2 format, IFormatProvider provider) => ToString(format, provider);
    /// <summary>
    /// Expects a normalized vector, the same input that VectorToRgb takes.
    /// </summary>
    static void IVector3Factory<PolarLabColor>.ConvertToRgb(System.Numerics.Vector3 vector, out RgbColor color) => VectorToRgb(vector, out color);
    static RgbaColor IFactory2<RgbaColor, PolarLabColor>.Create(PolarLabColor source) => ToVector4(source);
    static (float, float, float) IFactory2<(float, float, float), PolarLabColor>.Create(PolarLabColor source) => ToTuple(source);
    static bool IParser<PolarLabColor, float>.TryFromSpan(ReadOnlySpan<float> text, out PolarLabColor result) => TryFromSpan(text, out result);
    /// <summary>
    /// The index argument receives the element count, which is 3 on success and 0 otherwise.
    /// </summary>
    bool ISpanSearcher<float>.TryCopyTo(Span<float> span, out int index) => TryCopyTo(span, out index);
    #endregion
}
