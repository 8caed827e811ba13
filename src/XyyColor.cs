/*
 * Holds an xyY color as three floats in a normalized form: chromaticity x and y are shifted and
 * scaled, and luminance Y is kept as is. Input from RGB (bytes, RgbColor, RgbaColor or
 * System.Drawing.Color) goes through ColorConversions2.ToXyz, then ConvertToChromaticity, then the
 * offset and scale in ConvertToNormalized. Output to RGB reverses that path through
 * ConvertToDenormalized or ConvertDenormalizedOfComponents, then ColorConversions2.XyzToRgb. The
 * three float fields overlap a Vector3 in memory, so the vector, span and field views of one value
 * always agree. Equality and hashing compare the components after quantizing them to steps of
 * 1/65535.
 */
using System.Diagnostics.CodeAnalysis;
using System;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
#nullable disable

/// <summary>Represents an xyY color using 32-bit floating point values.</summary>
[StructLayout(LayoutKind.Explicit)]
public struct XyyColor :
  IProvider2,
  ISplittable,
  IVector3Factory<XyyColor>,
  IDescribedValue,
  IVector3Tuple,
  IColorChannels<float>,
  IBounded2,
  ISpanSearcher<float>,
  ITuple,
  IEquatable<XyyColor>,
  IFactory2<RgbaColor, XyyColor>,
  IFactory<RgbaColor, XyyColor>,
  IFactory2<ValueTuple<float, float, float>, XyyColor>,
  IFactory<ValueTuple<float, float, float>, XyyColor>,
  IMinMaxValue<XyyColor>,
  INamedTuple<XyyColor, float>,
  IAddOps<XyyColor, float>,
  IParser<XyyColor, float>,
  IColorAdd<XyyColor, float>,
  IParsable<XyyColor>,
  ISpanParsable<XyyColor>
{
  /// <summary>
  /// The explicit layout puts _pixel over _x, _y and _z at offsets 0, 4 and 8, so writing either
  /// view changes the other.
  /// </summary>
  [FieldOffset(0)]
  private Vector3 _pixel;
  [FieldOffset(0)]
  private float _x;
  [FieldOffset(4)]
  private float _y;
  [FieldOffset(8)]
  private float _z;

  /// <summary>
  /// Channel description for xyY. Its X and Y entries hold the same lower bounds that
  /// _chromaticityOffset subtracts.
  /// </summary>
  private static readonly ColorSet _colorSet = new ColorSet(Stage2.Xyy, new CssLength(FeatureFlags.X, new FloatPair<float>?(FloatPair<float>.FromValueTuple(new ValueTuple<float, float>(0.1500166f, 0.64007455f))), null, 1f), new CssLength(FeatureFlags.Y, new FloatPair<float>?(FloatPair<float>.FromValueTuple(new ValueTuple<float, float>(0.060006645f, 0.6000001f))), null, 1f), ColorConversions2.LightnessProfile);
  /// <summary>
  /// The offset and scale map raw chromaticity into the stored range. For x, 0.1500166 becomes 0
  /// and 0.64007455 becomes (0.64007455 − 0.1500166) × 2.040575 ≈ 1. For y, 0.060006645 becomes 0
  /// and 0.6000001 becomes about 1. The Z offset of 0 and scale of 1 leave luminance untouched.
  /// </summary>
  private static readonly Vector3 _chromaticityOffset = new Vector3(-0.1500166f, -0.060006645f, 0f);
  private static readonly Vector3 _chromaticityScale = new Vector3(2.040575f, 1.8518742f, 1f);
  /// <summary>
  /// Chromaticity used when the XYZ sum is zero, for example for black. Its Z of 0 makes the
  /// luminance 0.
  /// </summary>
  private static readonly Vector3 _whiteChromaticity = new Vector3(0.31271592f, 0.3290015f, 0f);

  /// <summary>The channel description of this color.</summary>
  public static ColorSet DefaultColorSet => _colorSet;
  /// <summary>
  /// Returns the same shared instance as DefaultColorSet.
  /// </summary>
  public static ColorSet GetDescriptor() => _colorSet;
  /// <summary>A value containing all zeroes.</summary>
  public static XyyColor MinValue => new XyyColor(Vector3.Zero);
  /// <summary>A value containing all ones.</summary>
  public static XyyColor MaxValue => new XyyColor(Vector3.One);

  /// <summary>Gets the components of this color as a vector.</summary>
  public unsafe ref Vector3 RawVector
  {
    // Returns a reference to this value's own storage, so writing through it changes the color in
    // place.
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    get => ref Unsafe.AsRef<Vector3>(Unsafe.AsPointer(ref this._pixel));
  }

  /// <summary>Initializes a new instance of the <see cref="T:XyyColor" /> struct.</summary>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public XyyColor(float x, float y, float z)
  {
    this._x = x;
    this._y = y;
    this._z = z;
    // This write covers the same 12 bytes as the three writes above it, so the final state matches
    // the arguments either way.
    this._pixel = new Vector3(x, y, z);
  }

  /// <summary>Initializes a new instance of the <see cref="T:XyyColor" /> struct.</summary>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public XyyColor(Vector3 pixel)
  {
    this._x = pixel.X;
    this._y = pixel.Y;
    this._z = pixel.Z;
    this._pixel = pixel;
  }

  /// <summary>Returns a string that represents the current color.</summary>
  public override string ToString()
  {
    // Formats with the Angle format, a null format provider and no alpha value.
    ref readonly ColorFormat2 local = ref ColorFormat2.Angle;
    float x = this._x;
    float y = this._y;
    float z = this._z;
    float? local1 = new float?();
    return local.Format<XyyColor>(x, y, z, (IFormatProvider) null, local1);
  }

  /// <inheritdoc cref="M:System.IFormattable.ToString(System.String,System.IFormatProvider)" />
  public string ToString(ColorFormat2 space, IFormatProvider formatProvider = null) => space.Format<XyyColor>(this._x, this._y, this._z, formatProvider, new float?());

  /// <summary>Gets the RGB value of this color.</summary>
  public RgbColor Tristimulus
  {
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    get
    {
      float r;
      float g;
      float b;
      // Goes from the stored normalized values back to RGB, so it reverses any conversion made
      // through ConvertToNormalized.
      XyyColor.ConvertToDenormalized(this._x, this._y, this._z, out r, out g, out b);
      return new RgbColor(r, g, b);
    }
  }

  /// <summary>Creates a color from the coordinates of a point.</summary>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static XyyColor Create<T>(T point) where T : struct, IPoint3D
  {
    XyyColor normalized;
    // The point's coordinates are treated as an RGB pixel and run through the full normalization.
    XyyColor.ConvertToNormalized(new Vector3(point.X, point.Y, point.Z), out normalized);
    return normalized;
  }

  /// <summary>
  /// Float version of ConvertToNormalized. It wraps the inputs in a Vector3 and unpacks the result
  /// into three outputs.
  /// </summary>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static void ConvertToNormalized(float x, float y, float z, out float X, out float Y, out float Z)
  {
    XyyColor xyZf;
    XyyColor.ConvertToNormalized(new Vector3(x, y, z), out xyZf);
    XyyColor pixel = xyZf;
    float x1;
    float y1;
    float z1;
    pixel.GetFloats(out x1, out y1, out z1);
    X = x1;
    Y = y1;
    Z = z1;
  }

  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static void ConvertToNormalized(Vector3 pixelNormalized, out XyyColor normalized)
  {
    XyyColor.ConvertToChromaticity(pixelNormalized, out pixelNormalized);
    pixelNormalized += _chromaticityOffset;
    pixelNormalized *= _chromaticityScale;
    // Reinterprets the vector as XyyColor. This works because _pixel sits at offset 0 and fills
    // the struct's whole storage.
    normalized = Unsafe.As<Vector3, XyyColor>(ref pixelNormalized);
  }

  /// <summary>Converts a pixel to its chromaticity coordinates and luminance.</summary>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static void ConvertToChromaticity(Vector3 pixel, out Vector3 pixelNormalized)
  {
    // Converts to XYZ first. The sum X + Y + Z is the denominator for both chromaticity
    // coordinates.
    ColorConversions2.ToXyz(pixel, out pixelNormalized);
    float num = pixelNormalized.X + pixelNormalized.Y + pixelNormalized.Z;
    if (num == 0f)
    {
      pixelNormalized = _whiteChromaticity;
    }
    else
    {
      // Luminance must be copied into Z before Y is divided. Worked example: XYZ (0.2, 0.3, 0.5)
      // has sum 1 and becomes (0.2, 0.3, 0.3).
      pixelNormalized.Z = pixelNormalized.Y;
      pixelNormalized.X /= num;
      pixelNormalized.Y /= num;
    }
  }

  /// <summary>
  /// Byte version of the normalization. It applies the same offset and scale as the Vector3
  /// overload.
  /// </summary>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static void ConvertToNormalized(byte r, byte g, byte b, out float x, out float y, out float z)
  {
    Vector3 chromaticity;
    XyyColor.ConvertToChromaticity(r, g, b, out chromaticity);
    Vector3 normalized = (chromaticity + _chromaticityOffset) * _chromaticityScale;
    x = normalized.X;
    y = normalized.Y;
    z = normalized.Z;
  }

  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static void ConvertToChromaticity(byte r, byte g, byte b, out Vector3 chromaticity)
  {
    // This uses the byte overload of ToXyz and mirrors the Vector3 ConvertToChromaticity. The
    // white fallback is written out here instead of copied from _whiteChromaticity.
    ColorConversions2.ToXyz(r, g, b, out chromaticity);
    float num = chromaticity.X + chromaticity.Y + chromaticity.Z;
    if (num == 0f)
    {
      chromaticity.X = 0.31271592f;
      chromaticity.Y = 0.3290015f;
      chromaticity.Z = 0f;
      return;
    }
    chromaticity.Z = chromaticity.Y;
    chromaticity.X /= num;
    chromaticity.Y /= num;
  }

  /// <summary>
  /// Float wrapper around the Vector3 ConvertToDenormalized. It unpacks the RgbColor result into
  /// three floats.
  /// </summary>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static void ConvertToDenormalized(float x, float y, float z, out float r, out float g, out float b)
  {
    RgbColor rgbColor;
    XyyColor.ConvertToDenormalized(new Vector3(x, y, z), out rgbColor);
    RgbColor rgb = rgbColor;
    float r1;
    float g1;
    float b1;
    rgb.GetFloats(out r1, out g1, out b1);
    r = r1;
    g = g1;
    b = b1;
  }

  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static void ConvertToDenormalized(Vector3 pixelNormalized, out RgbColor denormalized)
  {
    // Undoes the offset and scale applied by ConvertToNormalized, then rebuilds XYZ from (x, y, Y) as
    // X = x·Y/y, Y = Y, Z = (1 − x − y)·Y/y. At y = 0 the ratio is infinite or NaN and flows into
    // XyzToRgb unchecked.
    pixelNormalized = pixelNormalized / _chromaticityScale - _chromaticityOffset;
    // theta is Y/y. Worked example: (x, y, Y) = (0.2, 0.3, 0.3) gives theta = 1, and the XYZ
    // result is (0.2, 0.3, 0.5).
    float theta = pixelNormalized.Z / pixelNormalized.Y;
    float num1 = pixelNormalized.X * theta;
    // The stored Z is the luminance, so it becomes XYZ Y directly.
    float num2 = pixelNormalized.Z;
    float num3 = (1f - pixelNormalized.X - pixelNormalized.Y) * theta;
    Vector3 vector3 = new Vector3(num1, num2, num3);
    ColorConversions2.XyzToRgb(vector3, out denormalized);
  }

  /// <summary>
  /// Same reconstruction as ConvertToDenormalized, but it ends in the byte overload of XyzToRgb.
  /// Luminance is not rescaled because the Z scale is 1 and the Z offset is 0.
  /// </summary>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static void ConvertDenormalizedOfComponents(float x, float y, float luminance, out byte r, out byte g, out byte b)
  {
    x = x / _chromaticityScale.X - _chromaticityOffset.X;
    y = y / _chromaticityScale.Y - _chromaticityOffset.Y;
    // y here is already the denormalized chromaticity, so num = Y/y as in ConvertToDenormalized.
    float num = luminance / y;
    float pixelX = x * num;
    float pixelY = luminance;
    float pixelZ = (1f - x - y) * num;
    ColorConversions2.XyzToRgb(new Vector3(pixelX, pixelY, pixelZ), out r, out g, out b);
  }

  /// <inheritdoc />
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public override bool Equals(object obj)
  {
    if (!(obj is XyyColor))
      return false;
    XyyColor xyZf = (XyyColor) obj;
    return this.Equals(xyZf);
  }

  /// <summary>
  /// Each component is multiplied by 65535 and truncated to an int, so values inside the same
  /// 1/65535 step compare equal. Example: 0.5 and 0.500001 both truncate to 32767.
  /// </summary>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public bool Equals(XyyColor other) => ((int) (this._x * 65535f)).Equals((int) (other._x * 65535f)) && ((int) (this._y * 65535f)).Equals((int) (other._y * 65535f)) && ((int) (this._z * 65535f)).Equals((int) (other._z * 65535f));

  /// <summary>
  /// Uses the same truncated ints as Equals, so values that compare equal also hash equal.
  /// </summary>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public override int GetHashCode() => ((int) (this._x * 65535f) << 16 | (int) (this._y * 65535f)) ^ (int) (this._z * 65535f) << 8;

  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static bool IsEqual(XyyColor left, XyyColor right) => left.Equals(right);

  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static bool IsNotEqual(XyyColor left, XyyColor right) => !left.Equals(right);

  /// <summary>Returns the average value of the two specified pixels.</summary>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static XyyColor Average(XyyColor first, XyyColor second) => new XyyColor((first._x + second._x) * 0.5f, (first._y + second._y) * 0.5f, (first._z + second._z) * 0.5f);

  /// <summary>Converts a <see cref="T:RgbaColor" /> to its corresponding <see cref="T:XyyColor" />.</summary>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static XyyColor ConvertFrom(RgbaColor rgba)
  {
    // The pixel's fields are filled directly through out parameters, so the vector is
    // zero-initialized first.
    Vector3 pixel;
    pixel = new Vector3();
    // Only RValue, GValue and BValue are read. The alpha of the input is dropped.
    XyyColor.ConvertToNormalized(rgba.RValue, rgba.GValue, rgba.BValue, out pixel.X, out pixel.Y, out pixel.Z);
    return new XyyColor(pixel);
  }

  /// <summary>Converts a <see cref="T:RgbColor" /> to its corresponding <see cref="T:XyyColor" />.</summary>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static XyyColor ConvertFrom(RgbColor value) => XyyColor.Create<RgbColor>(value);

  /// <summary>Converts a <see cref="T:XyyColor" /> to its corresponding <see cref="T:RgbaColor" /> with full opacity.</summary>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static RgbaColor ConvertToRgba(XyyColor color)
  {
    Vector3 pixel;
    pixel = new Vector3();
    // The result is always fully opaque (alpha 1), whatever color came in.
    XyyColor.ConvertToDenormalized(color._x, color._y, color._z, out pixel.X, out pixel.Y, out pixel.Z);
    return new RgbaColor(pixel, 1f);
  }

  /// <summary>Converts a <see cref="T:System.Drawing.Color" /> structure (ARGB) to a <see cref="T:XyyColor" /> structure.</summary>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static XyyColor ConvertFrom(System.Drawing.Color rgb)
  {
    Vector3 pixel;
    pixel = new Vector3();
    XyyColor.ConvertToNormalized(rgb.R, rgb.G, rgb.B, out pixel.X, out pixel.Y, out pixel.Z);
    return new XyyColor(pixel);
  }

  /// <summary>Converts a <see cref="T:XyyColor" /> structure to a <see cref="T:System.Drawing.Color" /> structure (ARGB).</summary>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static System.Drawing.Color ConvertTo(XyyColor rgb)
  {
    byte r;
    byte g;
    byte b;
    // This uses the byte-returning path, so no float-to-byte step is needed here. Alpha is fixed
    // at 255.
    XyyColor.ConvertDenormalizedOfComponents(rgb._x, rgb._y, rgb._z, out r, out g, out b);
    return System.Drawing.Color.FromArgb((int) byte.MaxValue, (int) r, (int) g, (int) b);
  }

  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public void GetFloats(out float x, out float y, out float z)
  {
    x = this._x;
    y = this._y;
    z = this._z;
  }

  /// <summary>Determines whether the RGB value of a color equals the given RGB color.</summary>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static bool IsEqual(XyyColor color, RgbColor other) => RgbColor.IsEqual(color.Tristimulus, other);

  /// <summary>Determines whether the RGB value of a color differs from the given RGB color.</summary>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static bool IsNotEqual(XyyColor color, RgbColor other) => RgbColor.IsNotEqual(color.Tristimulus, other);

  /// <summary>
  /// The tuple items are stored as given, with no normalization. ConvertToTuple reverses it
  /// exactly.
  /// </summary>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static XyyColor ConvertFrom(ValueTuple<float, float, float> value) => new XyyColor(value.Item1, value.Item2, value.Item3);

  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static ValueTuple<float, float, float> ConvertToTuple(XyyColor color) => new ValueTuple<float, float, float>(color._x, color._y, color._z);

  /// <summary>Gets the components of this color as a span.</summary>
  public unsafe Span<float> Components
  {
    // Builds a three-float span over _pixel. Writes through the span change this value's fields.
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    get => MemoryMarshal.CreateSpan(ref Unsafe.As<Vector3, float>(ref this._pixel), 3);
  }

  /// <summary>
  /// Only the first three values are copied, and any extra values are ignored. When fewer than
  /// three are given, the result is default and false is returned.
  /// </summary>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static bool TryCreate(ReadOnlySpan<float> values, out XyyColor color)
  {
    color = default(XyyColor);
    if (values.Length < 3)
      return false;
    values.Slice(0, 3).CopyTo(color.Components);
    return true;
  }

  /// <summary>
  /// Copies all three components. written stays 0 when the destination is too short.
  /// </summary>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public bool TryWrite(Span<float> destination, out int written)
  {
    written = 0;
    if (destination.Length < 3)
      return false;
    this.Components.CopyTo(destination);
    written = 3;
    return true;
  }

  /// <summary>
  /// Parses comma-separated components. On failure it returns default (all zeroes) and does not
  /// throw.
  /// </summary>
  public static XyyColor Parse(string s, IFormatProvider provider = null)
  {
    XyyColor result;
    if (!ColorParser.TryParse<XyyColor, float>(s.AsSpan(), out result, ",", provider, default(ReadOnlySpan<char>), default(ReadOnlySpan<char>), default(ReadOnlySpan<char>), 0f))
      return default(XyyColor);
    return result;
  }

  public static bool TryParse(string s, IFormatProvider provider, out XyyColor result) => ColorParser.TryParse<XyyColor, float>(s.AsSpan(), out result, ",", provider, default(ReadOnlySpan<char>), default(ReadOnlySpan<char>), default(ReadOnlySpan<char>), 0f);

  /// <summary>
  /// Span version of Parse with the same comma separator and the same default-on-failure result.
  /// </summary>
  public static XyyColor Parse(ReadOnlySpan<char> s, IFormatProvider provider = null)
  {
    XyyColor result;
    if (!ColorParser.TryParse<XyyColor, float>(s, out result, ",", provider, default(ReadOnlySpan<char>), default(ReadOnlySpan<char>), default(ReadOnlySpan<char>), 0f))
      return default(XyyColor);
    return result;
  }

  public static bool TryParse(ReadOnlySpan<char> s, IFormatProvider provider, out XyyColor result) => ColorParser.TryParse<XyyColor, float>(s, out result, ",", provider, default(ReadOnlySpan<char>), default(ReadOnlySpan<char>), default(ReadOnlySpan<char>), 0f);

    #region Interface members under the names this version gives them
    /// <summary>
    /// Explicit interface members that forward to the public members above. The behavior is defined
    /// there, not here.
    /// </summary>
    static ColorSet IProvider2.Default => DefaultColorSet;
    [UnscopedRef] ref Vector3 IVector3Tuple.Vector => ref RawVector;
    RgbColor IDescribedValue.Descriptor => Tristimulus;
    string IDescribedValue.Format(ColorFormat2 format, IFormatProvider provider) => ToString(format, provider);
    /// <summary>
    /// Uses the normalized-to-RGB path, so the vector must hold stored, normalized values.
    /// </summary>
    static void IVector3Factory<XyyColor>.ConvertToRgb(Vector3 vector, out RgbColor color) => ConvertToDenormalized(vector, out color);
    static RgbaColor IFactory2<RgbaColor, XyyColor>.Create(XyyColor source) => ConvertToRgba(source);
    static (float, float, float) IFactory2<(float, float, float), XyyColor>.Create(XyyColor source) => ConvertToTuple(source);
    /// <summary>
    /// Despite the parameter name, this copies float components through TryCreate. No text is
    /// parsed.
    /// </summary>
    static bool IParser<XyyColor, float>.TryFromSpan(ReadOnlySpan<float> text, out XyyColor result) => TryCreate(text, out result);
    /// <summary>
    /// The index output receives the count from TryWrite, which is 3 on success and 0 on failure.
    /// </summary>
    bool ISpanSearcher<float>.TryCopyTo(Span<float> span, out int index) => TryWrite(span, out index);
    #endregion
}
