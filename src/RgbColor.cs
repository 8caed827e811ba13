/*
 * Represents an RGB colour as three floats stored over one Vector3, where 1.0 is full intensity,
 * and converts it to and from packed integers, byte and 16-bit channels, System.Drawing colours,
 * tuples, float spans and text. The explicit layout puts RedChannel, GreenChannel and BlueChannel
 * on the vector's X, Y and Z, so the Unsafe.As casts between Vector3 and RgbColor are plain
 * reinterpretations. The Rgba packed forms put red in the highest field and alpha in the lowest,
 * and the uint and ulong constructors read that order back, dropping alpha. TryParseSpan is the
 * parser behind every Parse and TryParse entry point, and the explicit interface members at the
 * end forward to the public methods.
 */
using System;
using System.Drawing;
using System.Collections.Frozen;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit)]
public partial struct RgbColor
    : IPoint3D, IProvider2, ISplittable, IVector3Factory<RgbColor>, IDescribedValue, IVector3Tuple, IColorChannels<float>, IBounded2, ISpanSearcher<float>,
      ITuple, IEquatable<RgbColor>, IFactory2<RgbaColor, RgbColor>, IFactory<RgbaColor, RgbColor>,
      IFactory2<(float, float, float), RgbColor>, IFactory<(float, float, float), RgbColor>, IMinMaxValue<RgbColor>,
      INamedTuple<RgbColor, float>, IAddOps<RgbColor, float>, IParser<RgbColor, float>, IColorAdd<RgbColor, float>,
      IParsable<RgbColor>, ISpanParsable<RgbColor>, IConvertible, IFactory<string, RgbColor> {

    public static readonly RgbColor Red;
    public static readonly RgbColor Green;
    public static readonly RgbColor PureGreen;
    public static readonly RgbColor Blue;
    public static readonly RgbColor Magenta;
    public static readonly RgbColor Cyan;
    public static readonly RgbColor Yellow;
    public static readonly RgbColor Black;
    public static readonly RgbColor White;

    /// <summary>
    /// Built once in the static constructor and returned by both GetSpec and IProvider2.Default.
    /// </summary>
    private static readonly ColorSet spec;

    /// <summary>
    /// Overlaps the three public channel fields: this vector's X, Y and Z share memory with red,
    /// green and blue, so a write through either view changes the other.
    /// </summary>
    [FieldOffset(0)]
    private Vector3 vec;
    [FieldOffset(0)]
    public float RedChannel;
    [FieldOffset(4)]
    public float GreenChannel;
    [FieldOffset(8)]
    public float BlueChannel;

    public static ColorSet GetSpec() => spec;
    public static RgbColor Zero() => new RgbColor(Vector3.Zero);
    public static RgbColor One() => new RgbColor(Vector3.One);

    /// <summary>
    /// IMinMaxValue reports black, with all channels at zero, as its minimum and all channels at 1
    /// as its maximum.
    /// </summary>
    static RgbColor IMinMaxValue<RgbColor>.MinValue => Zero();
    static RgbColor IMinMaxValue<RgbColor>.MaxValue => One();

    /// <summary>
    /// Most presets go through FromNamed, which reads the enum value as 0xRRGGBBAA, while PureGreen
    /// is built from floats directly. The last step registers SelfTypeConverter&lt;string,
    /// RgbColor&gt; as this type's converter for TypeDescriptor-based lookups.
    /// </summary>
    static RgbColor() {
        Red = FromNamed(NamedColor.Red);
        Green = FromNamed(NamedColor.Green);
        PureGreen = new RgbColor(0f, 1f, 0f);
        Blue = FromNamed(NamedColor.Blue);
        Magenta = FromNamed(NamedColor.Magenta);
        Cyan = FromNamed(NamedColor.Cyan);
        Yellow = FromNamed(NamedColor.Yellow);
        Black = FromNamed(NamedColor.Black);
        White = FromNamed(NamedColor.White);

        spec = new ColorSet(default(Stage2),
            CssLength.FromUnit(FeatureFlags.Byte),
            CssLength.FromUnit(FeatureFlags.UShort),
            CssLength.FromUnit(FeatureFlags.Color)
        );

        TypeDescriptor.AddAttributes(typeof(RgbColor), new TypeConverterAttribute(typeof(SelfTypeConverter<string, RgbColor>)));
    }
    #region Constructors
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RgbColor(uint c) {
        // Reads 0xRRGGBBAA: bits 24-31 give red, bits 16-23 give green and bits 8-15 give blue,
        // and the low alpha byte is dropped. For 0xFF8000FF this gives red 1.0, green about 0.502
        // and blue 0.
        vec = new Vector3((c >> 24), (0xFF0000 & c) >> 16,
                                     (0xFF00 & c) >> 8) * 0.003921569f;
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RgbColor(ulong c) {
        // Uses the same order with 16-bit fields, 0xRRRRGGGGBBBBAAAA, scaled by about 1/65535. The
        // low 16 alpha bits are ignored.
        vec = new Vector3((c >> 48), (0xFFFF00000000 & c) >> 32,
                                     (0xFFFF0000 & c) >> 16) * 1.5259022e-05f;
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RgbColor(byte r, byte g, byte b) {
        // Each byte is scaled by about 1/255, so 255 maps to about 1.0.
        vec = new Vector3(r, g, b) * 0.003921569f;
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbColor FromHex(uint c) {
        // Reads the opposite byte order from the uint constructor: the low byte is red and the
        // third byte is blue. FromHex(0x0080FF) gives red 1.0, green about 0.502 and blue 0, and
        // the top byte is ignored.
        return new RgbColor((byte)(0xFF & c),
                                 (byte)((0xFF00 & c) >> 8),
                                 (byte)((0xFF0000 & c) >> 16));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RgbColor(float r, float g, float b) {
        vec = new Vector3(r, g, b);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RgbColor(Vector3 vec) {
        this.vec = vec;
    }
    #endregion Constructors
    #region Structure Accessor Requirements
    /// <inheritdoc />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    readonly RgbColor IPoint3D.ToRgbColor() => this;
    /// <inheritdoc />
    [UnscopedRef]
    public ref Vector3 VectorRef {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => ref vec;
    }
    /// <inheritdoc />
    readonly RgbColor IDescribedValue.Descriptor => this;
    /// <inheritdoc />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    readonly Vector3 IPoint3D.ToVector3() => vec;
    #endregion Structure Accessor Requirements
    #region Light Accessors

    public float RedFloat => RedChannel;
    /// <summary>
    /// The byte and ushort accessors truncate, so a channel of 0.999 gives 254.745, which becomes
    /// byte 254.
    /// </summary>
    public byte RedByte => (byte)(RedChannel * 255f);
    public ushort RedUShort => (ushort)(RedChannel * 65535f);
    public float GreenFloat => GreenChannel;
    public byte GreenByte => (byte)(GreenChannel * 255f);
    public ushort GreenUShort => (ushort)(GreenChannel * 65535f);
    public float BlueFloat => BlueChannel;
    public byte BlueByte => (byte)(BlueChannel * 255f);
    public ushort BlueUShort => (ushort)(BlueChannel * 65535f);
    #endregion Light Accessors
    /// <summary>
    /// Red sits in the top byte and alpha is fixed at 0xFF in the lowest, the layout the uint
    /// constructor reads back; pure red gives 0xFF0000FF.
    /// </summary>
    public uint PackedRgba {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (uint)RedByte << 24 |
               (uint)GreenByte << 16 |
               (uint)BlueByte << 8 | 0xFF;
    }
    /// <summary>
    /// Alpha 0xFF sits in the top byte, then red, green and blue; pure red gives 0xFFFF0000.
    /// </summary>
    public uint PackedArgb {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (uint)RedByte << 16 |
               (uint)GreenByte << 8 |
               BlueByte | 0xFF000000;
    }
    /// <summary>
    /// Blue sits in the top byte, then green, then red in bits 8-15, with alpha 0xFF lowest.
    /// </summary>
    public uint PackedBgra {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (uint)RedByte << 8 |
               (uint)GreenByte << 16 |
               (uint)BlueByte << 24 | 0xFF;
    }
    /// <summary>
    /// Alpha sits in the top byte, then blue and green, with red in the low byte.
    /// </summary>
    public uint PackedAbgr {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => RedByte |
               (uint)GreenByte << 8 |
               (uint)BlueByte << 16 | 0xFF000000;
    }
    /// <summary>
    /// The 16-bit form of PackedRgba, read back by the ulong constructor, with alpha filling the
    /// low 16 bits.
    /// </summary>
    public ulong PackedRgba16 {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (ulong)RedUShort << 48 |
               (ulong)GreenUShort << 32 |
               (ulong)BlueUShort << 16 | 0xFFFF;
    }
    /// <summary>
    /// 18446462598732840960 is 0xFFFF000000000000, a full 16-bit alpha in the top field.
    /// </summary>
    public ulong PackedArgb16 {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (ulong)RedUShort << 32 |
               (ulong)GreenUShort << 16 |
               BlueUShort |
               18446462598732840960;
    }
    /// <summary>
    /// Blue takes the top 16 bits, then green, then red in bits 16-31, with alpha 65535 lowest.
    /// </summary>
    public ulong PackedBgra16 {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (ulong)RedUShort << 16 |
               (ulong)GreenUShort << 32 |
               (ulong)BlueUShort << 48 | 65535;
    }
    /// <summary>
    /// Red takes the lowest 16 bits, then green and blue, with the full alpha mask on top.
    /// </summary>
    public ulong PackedAbgr16 {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => RedUShort |
               (ulong)GreenUShort << 16 |
               (ulong)BlueUShort << 32 |
               18446462598732840960;
    }
    /// <summary>
    /// Each read builds a new colour: the result of Randoms.NextIndex(16777216) is shifted left 8
    /// bits, so its low 24 bits become red, green and blue through the uint constructor, and the
    /// zero alpha byte is ignored.
    /// </summary>
    public static RgbColor SmallestStep => new RgbColor((uint)(Randoms.NextIndex(16777216) << 8));

    #region Static Methods

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RgbColor Blend(RgbColor c, float f = 0.5f) => FromVector(Vector3Helpers.Blend(vec, c.vec, new Vector3(f)));
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbColor FromTuple((float r, float g, float b) c) => new RgbColor(c.r, c.g, c.b);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static (float R, float G, float B) ToTuple(RgbColor c) => (c.RedChannel, c.GreenChannel, c.BlueChannel);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbColor FromByteTuple((byte r, byte g, byte b) c) => new RgbColor(c.r, c.g, c.b);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbColor FromNamed(NamedColor c) => new RgbColor((uint)c);
    /// <summary>
    /// On failure this returns default, which is black (0, 0, 0), instead of throwing;
    /// ParseWithProvider and ParseSpan behave the same way.
    /// </summary>
    public static RgbColor ParseString(string c) {
        if (TryParseSpan(c.AsSpan(), null, out var result)) {
            return result;
        }
        return default;
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbColor FromVector(Vector3 c) => Unsafe.As<Vector3, RgbColor>(ref c);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Color ToDrawingColor(RgbColor c) {
        c.GetBytes(out byte r, out byte g, out byte b);
        return Color.FromArgb(255, r, g, b);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbColor FromDrawingColor(Color c) => new RgbColor(c.R, c.G, c.B);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbColor Scale(RgbColor c, float PercentC) {
        Vector3 scaled = Vector3Helpers.Saturate(Unsafe.As<RgbColor, Vector3>(ref c) * PercentC);
        return Unsafe.As<Vector3, RgbColor>(ref scaled);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbColor ScaleByVector(RgbColor c, Vector3 factors) {
        // Each channel is multiplied by its own lane of factors before Saturate.
        Vector3 scaled = Vector3Helpers.Saturate(Unsafe.As<RgbColor, Vector3>(ref c) * factors);
        return Unsafe.As<Vector3, RgbColor>(ref scaled);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbColor MultiplyColors(RgbColor c, RgbColor e) {
        Vector3 product = Unsafe.As<RgbColor, Vector3>(ref c) * Unsafe.As<RgbColor, Vector3>(ref e);
        return Unsafe.As<Vector3, RgbColor>(ref product);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbColor MidPoint(RgbColor c, RgbColor e) => c.Blend(e, 0.5f);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static float Distance(RgbColor c, RgbColor e) => Vector3.Distance(c.vec, e.vec);
    #endregion Static Methods

    #region Conversion Methods

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void GetBytes(out byte r, out byte g, out byte b) {
        r = (byte)(RedChannel * 255f);
        g = (byte)(GreenChannel * 255f);
        b = (byte)(BlueChannel * 255f);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void CopyFloats(float r, float g, float b, out float R, out float G, out float B) {
        R = r;
        G = g;
        B = b;
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ReadVector(Vector3 vec, out RgbColor ret) {
        ret = Unsafe.As<Vector3, RgbColor>(ref vec);
    }
    /// <summary>Gets the red, green and blue components as out arguments in the range 0-65535.</summary>
    /// <param name="r">R (red) colour as out argument, 0-65535</param>
    /// <param name="g">G (green) colour as out argument, 0-65535</param>
    /// <param name="b">B (blue) colour as out argument, 0-65535</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void GetUShorts(out ushort r, out ushort g, out ushort b) {
        r = (ushort)(RedChannel * 65535f);
        g = (ushort)(GreenChannel * 65535f);
        b = (ushort)(BlueChannel * 65535f);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void GetFloats(out float r, out float g, out float b) {
        r = RedChannel;
        g = GreenChannel;
        b = BlueChannel;
    }
    #endregion Conversion Methods
    #region Operator Methods
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsEqual(RgbColor p, RgbColor q) {
        return p.Equals(q);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsNotEqual(RgbColor a, RgbColor b) {
        return !a.Equals(b);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbaColor WithAlpha(RgbColor c) {
        // The new RgbaColor gets alpha 1f.
        return new RgbaColor(c, 1f);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbColor StripAlpha(RgbaColor c) {
        return c.Rgb;
    }
    #endregion Operator Methods
    #region Equality Methods
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object? obj) {
        if (obj is RgbColor cobj) {
            return Equals(cobj);
        }
        return false;
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(RgbColor other) {
        // Compares each channel truncated to 16-bit steps, so per-channel differences smaller than
        // 1/65535 are treated as equal.
        return (int)(RedChannel * 65535f) == (int)(other.RedChannel * 65535f)
            && (int)(GreenChannel * 65535f) == (int)(other.GreenChannel * 65535f)
            && (int)(BlueChannel * 65535f) == (int)(other.BlueChannel * 65535f);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode() {
        // Hashes 8-bit truncations packed like PackedRgba without alpha. This is coarser than the
        // 16-bit Equals, so colours that differ only below a byte step share a hash but can still
        // be unequal.
        return (int)(uint)(RedChannel * 255f) << 24
                | (int)(uint)(GreenChannel * 255f) << 16
                | (int)(uint)(BlueChannel * 255f) << 8;
    }
    #endregion Equality Methods
    #region ToString
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override string ToString() {
        // Uses the shared HexByte format and passes no alpha value, so only the three channels are
        // formatted.
        ref readonly ColorFormat2 format = ref ColorFormat2.HexByte;
        return format.FormatChannels<RgbColor>(RedChannel, GreenChannel, BlueChannel, null, default(float?));
    }
    [MethodImpl(MethodImplOptions.AggressiveOptimization)]
    public string ToString(ColorFormat2 format, IFormatProvider? provider = null) {
        return format.FormatChannels<RgbColor>(RedChannel, GreenChannel, BlueChannel, provider, default(float?));
    }
    #endregion ToString
    #region Accessor Methods
    /// <summary>
    /// Span over this instance's three channel floats. Writes through it change the colour; on a
    /// copied value they change only that copy.
    /// </summary>
    public unsafe Span<float> Components {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => MemoryMarshal.CreateSpan(ref Unsafe.As<Vector3, float>(ref Unsafe.AsRef(in vec)), 3);
    }
    #endregion Accessor Methods
    #region Parsing Methods

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool TryFromSpan(ReadOnlySpan<float> from, out RgbColor to) {
        to = default;
        if (from.Length < 3) {
            return false;
        }
        from.Slice(0, 3).CopyTo(to.Components);
        return true;
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryCopyTo(Span<float> to, out int written) {
        written = 0;
        if (to.Length < 3) {
            return false;
        }
        Components.CopyTo(to);
        written = 3;
        return true;
    }
    /// <summary>
    /// ITuple reports three elements, one per channel.
    /// </summary>
    int ITuple.Length => 3;
    public static RgbColor ParseWithProvider(string s, IFormatProvider? provider = null) {
        if (TryParseSpan(s.AsSpan(), provider, out var c)) {
            return c;
        }
        return default;
    }
    public static bool TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, out RgbColor result) {
        return TryParseSpan(s.AsSpan(), provider, out result);
    }
    public static RgbColor ParseSpan(ReadOnlySpan<char> s, IFormatProvider? provider = null) {
        if (TryParseSpan(s, provider, out var c)) {
            return c;
        }
        return default;
    }
    static RgbColor IParsable<RgbColor>.Parse(string s, IFormatProvider? provider) => ParseWithProvider(s, provider);
    static RgbColor ISpanParsable<RgbColor>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider) => ParseSpan(s, provider);
    static bool ISpanParsable<RgbColor>.TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out RgbColor result) => TryParseSpan(s, provider, out result);
    /// <summary>
    /// Tries formats in a fixed order: packed hex, then comma-delimited channels, then colour
    /// names. Text that parses as hex never reaches the name lookup.
    /// </summary>
    public static bool TryParseSpan(ReadOnlySpan<char> @string, IFormatProvider? provider, out RgbColor result) {
        int _start;

        // A leading '#' and then a leading '0x' in any case are each removed once, so "#0xFF0000"
        // is also read as hex.
        if (@string.StartsWith("#", StringComparison.Ordinal)) {
            ref var _span = ref @string;
            _start = "#".Length;
            @string = _span.Slice(_start, _span.Length - _start);
        }
        if (@string.StartsWith("0x", StringComparison.OrdinalIgnoreCase)) {
            ref var _span = ref @string;
            _start = "0x".Length;
            @string = _span.Slice(_start, _span.Length - _start);
        }

        // Text of more than 8 hex digits is read as 16-bit fields; shorter text as 8-bit fields
        // below, so "FF8000" is 0xFF8000FF.
        if (@string.Length > 8 && ulong.TryParse(@string, NumberStyles.HexNumber, provider, out var ulongValue)) {
            // Text of 9 to 15 characters is shifted up 16 bits with full alpha added.
            // "FFFF80000000" becomes 0xFFFF80000000FFFF, which is red 1.0, green about 0.5 and
            // blue 0.
            if (@string.Length < 16) {
                ulongValue = (ulongValue << 16) + 0xFFFF;
            }
            result = new RgbColor(ulongValue);
            return true;
        }
        if (uint.TryParse(@string, NumberStyles.HexNumber, provider, out var uintValue)) {
            // Short text is padded the same way, and three digits are not expanded per channel.
            // "FFF" becomes 0x000FFFFF, which is red 0, green about 0.059 and blue 1.0.
            if (@string.Length < 8) {
                uintValue = (uintValue << 8) + 0xFF;
            }
            result = new RgbColor(uintValue);
            return true;
        }
        // Reached only when the text did not parse as hex; ColorParser receives ',' as the
        // separator.
        if (ColorParser.TryParseDelimited<RgbColor, float>(@string, out result, ",", provider, default, default, default, 0f)) return true;
        // The alternate lookup matches the span against NamedColor names without allocating a
        // string.
        var lookup = EnumHelpers.EnumInfo<NamedColor>.NameLookup.Lookup.GetAlternateLookup<ReadOnlySpan<char>>();
        if (lookup.TryGetValue(@string, out NamedColor named)) {
            result = FromNamed(named);
            return true;
        }
        return false;
    }
    #endregion
    #region convertible cases
    /// <summary>
    /// Only the Int32, Int64, UInt32, UInt64 and String conversions return values; every other
    /// IConvertible member throws InvalidCastException.
    /// </summary>
    public TypeCode GetTypeCode() {
        return TypeCode.Object;
    }
    public bool ToBoolean(IFormatProvider? provider) {
        throw new InvalidCastException();
    }
    public byte ToByte(IFormatProvider? provider) {
        throw new InvalidCastException();
    }
    public char ToChar(IFormatProvider? provider) {
        throw new InvalidCastException();
    }
    public DateTime ToDateTime(IFormatProvider? provider) {
        throw new InvalidCastException();
    }
    public decimal ToDecimal(IFormatProvider? provider) {
        throw new InvalidCastException();
    }
    public double ToDouble(IFormatProvider? provider) {
        throw new InvalidCastException();
    }
    public short ToInt16(IFormatProvider? provider) {
        throw new InvalidCastException();
    }
    public int ToInt32(IFormatProvider? provider) {
        // Reinterprets the PackedRgba bits, so a red byte of 128 or more gives a negative int;
        // white gives -1.
        return (int)(PackedRgba);
    }
    public long ToInt64(IFormatProvider? provider) {
        // This is negative in the same way when the 16-bit red field is 0x8000 or more.
        return (long)(PackedRgba16);
    }
    public sbyte ToSByte(IFormatProvider? provider) {
        throw new InvalidCastException();
    }
    public float ToSingle(IFormatProvider? provider) {
        throw new InvalidCastException();
    }
    public string ToString(IFormatProvider? provider) {
        // The provider is ignored, and the HexByte form from ToString() is returned.
        return ToString();
    }
    public object ToType(Type conversionType, IFormatProvider? provider) {
        throw new InvalidCastException();
    }
    public ushort ToUInt16(IFormatProvider? provider) {
        throw new InvalidCastException();
    }
    public uint ToUInt32(IFormatProvider? provider) {
        return PackedRgba;
    }
    public ulong ToUInt64(IFormatProvider? provider) {
        return PackedRgba16;
    }
    #endregion convertible cases
    #region Negative colour conversion
    /// <summary>
    /// Each channel becomes 1 minus itself, so white inverts to black.
    /// </summary>
    public RgbColor Inverted {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new RgbColor(
            1f - RedChannel,
            1f - GreenChannel,
            1f - BlueChannel
        );
    }
    #region Value indexers
    /// <summary>
    /// Keeps red and zeroes the other two channels; GreenOnly and BlueOnly work the same way for
    /// their own channel.
    /// </summary>
    public RgbColor RedOnly {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new RgbColor(RedChannel, 0f, 0f);
    }
    public RgbColor GreenOnly {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new RgbColor(0f, GreenChannel, 0f);
    }
    public RgbColor BlueOnly {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new RgbColor(0f, 0f, BlueChannel);
    }
    #endregion Value indexers
    #endregion Negative colour conversion

    public static class ColorPresets {
        public static readonly Vector3 PresetTint = new Vector3(0.5f, 0.419f, 0.081f);
    }

    #region Interface members under the names this version gives them
    float IPoint3D.X => RedChannel;
    float IPoint3D.Y => GreenChannel;
    float IPoint3D.Z => BlueChannel;
    static ColorSet IProvider2.Default => GetSpec();
    /// <summary>
    /// Forwards to VectorRef, so the interface's ref aliases this instance's own storage.
    /// </summary>
    [UnscopedRef] ref Vector3 IVector3Tuple.Vector => ref VectorRef;
    string IDescribedValue.Format(ColorFormat2 format, IFormatProvider provider) => ToString(format, provider);
    static void IVector3Factory<RgbColor>.ConvertToRgb(Vector3 vector, out RgbColor color) => ReadVector(vector, out color);
    static RgbaColor IFactory2<RgbaColor, RgbColor>.Create(RgbColor source) => WithAlpha(source);
    /// <summary>
    /// Casting source to IVector3Tuple boxes it. Each X, Y and Z read comes from a boxed copy and
    /// equals the matching channel through the layout.
    /// </summary>
    static (float, float, float) IFactory2<(float, float, float), RgbColor>.Create(RgbColor source) => (((IVector3Tuple)source).Vector.X, ((IVector3Tuple)source).Vector.Y, ((IVector3Tuple)source).Vector.Z);
    static bool IParser<RgbColor, float>.TryFromSpan(ReadOnlySpan<float> text, out RgbColor result) => TryFromSpan(text, out result);
    /// <summary>
    /// Forwards to TryCopyTo, so index receives the count written (3 or 0), not a position.
    /// </summary>
    bool ISpanSearcher<float>.TryCopyTo(Span<float> span, out int index) => TryCopyTo(span, out index);
    #endregion
}
