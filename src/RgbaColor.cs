/*
 * Defines a four-channel float colour whose R, G, B and A fields share memory with Vector3,
 * Vector4 and RgbColor views, so each view reads and writes the same storage. Integer, byte,
 * System.Drawing.Color, tuple and named-colour inputs are scaled into floats, and the byte and
 * ushort accessors turn them back by multiplying and truncating. Parsing strips "#" and "0x"
 * prefixes, then tries 64-bit hex, 32-bit hex, ColorParser and finally the NamedColor names,
 * stopping at the first that succeeds. Equality, hashing and the IConvertible members all work
 * from those same quantised channel values.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

[StructLayout(LayoutKind.Explicit)]
public struct RgbaColor : IPoint3D, IProvider2, ISplittable, IDescribedValue, IVector3Tuple, IColorChannels<float>, IBounded2, ISpanSearcher<float>, ITuple, INamedTuple<RgbaColor, float>, IAddOps<RgbaColor, float>, IParser<RgbaColor, float>, ITextValue<RgbaColor>, IParsable<RgbaColor>, IStringBuilderVisitor, IColorAdd<RgbaColor, float>, ISpanParsable<RgbaColor>, IEquatable<RgbaColor>, IEquatable<RgbColor>, IConvertible, IFactory<string, RgbaColor>
{
    public static readonly RgbaColor Red = FromNamedColor(NamedColor.Red);

    public static readonly RgbaColor Orange = FromNamedColor(NamedColor.Orange);

    public static readonly RgbaColor Green = FromNamedColor(NamedColor.Green);

    /// <summary>
    /// Lime is built from explicit bytes rather than through FromNamedColor, so it is pure green at
    /// full opacity whatever NamedColor.Green packs.
    /// </summary>
    public static readonly RgbaColor Lime = new RgbaColor(0, 255, 0, 255);

    public static readonly RgbaColor Blue = FromNamedColor(NamedColor.Blue);

    public static readonly RgbaColor Yellow = FromNamedColor(NamedColor.Yellow);

    public static readonly RgbaColor Black = FromNamedColor(NamedColor.Black);

    public static readonly RgbaColor White = FromNamedColor(NamedColor.White);

    public static readonly Vector4 ZeroVector = Vector4.Zero;
    public static readonly Vector4 OneVector = Vector4.One;

    /// <summary>
    /// The explicit layout places _rgb, _rgba, _colourRgb and R at offset 0, so writing any of
    /// these views changes R, G, B (and A through _rgba) with no copying.
    /// </summary>
    [FieldOffset(0)] private Vector3 _rgb;
    [FieldOffset(0)] private Vector4 _rgba;
    [FieldOffset(0)] private RgbColor _colourRgb;

    [FieldOffset(0)] public float R;
    [FieldOffset(4)] public float G;
    [FieldOffset(8)] public float B;
    [FieldOffset(12)] public float A;

    static int IBounded2.ComponentCount => 4;

    static ColorSet IProvider2.Default => RgbColor.GetSpec();

    /// <summary>
    /// Registers the type converter through TypeDescriptor when the type is first used, so
    /// component-model conversion of strings finds SelfTypeConverter. The static field initialisers
    /// above run before this body.
    /// </summary>
    static RgbaColor()
    {
        TypeDescriptor.AddAttributes(typeof(RgbaColor), new Attribute[] { new TypeConverterAttribute(typeof(SelfTypeConverter<string, RgbaColor>)) });
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RgbaColor(uint rgba32)
    {
        // Packing is red in the top byte and alpha in the lowest byte. For example, 0xFF8000FF
        // gives R = 1, G = 128/255 ≈ 0.502, B = 0 and A = 1.
        _rgba = new Vector4(rgba32 >> 24, (rgba32 & 0xFF0000u) >> 16, (rgba32 & 0xFF00u) >> 8, (byte)rgba32) * (1f / 255f);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RgbaColor(ulong rgba64)
    {
        // This is the same layout with 16 bits per channel, scaled by 1/65535, so
        // 0xFFFF00000000FFFF is opaque red.
        _rgba = new Vector4(rgba64 >> 48, (rgba64 & 0xFFFF00000000ul) >> 32, (rgba64 & 0xFFFF0000ul) >> 16, (ushort)rgba64) * (1f / 65535f);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RgbaColor(byte red, byte green, byte blue, byte alpha = 255)
    {
        _rgba = new Vector4(red, green, blue, alpha) * (1f / 255f);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RgbaColor(float red, float green, float blue, float alpha = 1f)
    {
        R = red;
        G = green;
        B = blue;
        A = alpha;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RgbaColor(Vector3 rgb, float alpha = 1f)
    {
        // Reinterprets the Vector3 as an RgbColor in place instead of converting it. Alpha is then
        // assigned separately.
        _colourRgb = Unsafe.As<Vector3, RgbColor>(ref rgb);
        A = alpha;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RgbaColor(RgbColor rgb, float alpha = 1f)
    {
        _colourRgb = rgb;
        A = alpha;
    }

    /// <summary>
    /// [UnscopedRef] lets callers hold a ref into this instance's R, G and B, so writes through it
    /// change the colour.
    /// </summary>
    [UnscopedRef]
    public ref Vector3 RgbVectorRef => ref _rgb;
    public RgbColor Rgb => _colourRgb;

    public float RValue => R;
    /// <summary>
    /// These conversions truncate rather than round, so 0.5 becomes 127 as a byte. Channels outside
    /// 0..1 are not clamped before the cast.
    /// </summary>
    public byte RByte => (byte)(R * 255f);
    public ushort RUShort => (ushort)(R * ushort.MaxValue);
    public float GValue => G;
    public byte GByte => (byte)(G * 255f);
    public ushort GUShort => (ushort)(G * ushort.MaxValue);
    public float BValue => B;
    public byte BByte => (byte)(B * 255f);
    public ushort BUShort => (ushort)(B * ushort.MaxValue);
    public float AValue => A;
    public byte AByte => (byte)(A * 255f);
    public ushort AUShort => (ushort)(A * ushort.MaxValue);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    Vector3 IPoint3D.ToVector3() => _rgb;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    RgbColor IPoint3D.ToRgbColor() => _colourRgb;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    static void ISplittable.Split(float x, float y, float z, out float first, out float second, out float third)
    {
        first = x;
        second = y;
        third = z;
    }

    /// <summary>
    /// A colour counts as transparent when alpha is within a small tolerance of zero, so a tiny
    /// positive alpha still counts.
    /// </summary>
    public bool IsTransparent => MathHelper.ApproximatelyEqual(A, 0f, 5.259022e-06f);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void GetBytes(out byte red, out byte green, out byte blue, out byte alpha)
    {
        // RGB bytes come from RgbColor.GetBytes, and alpha uses the same truncating ×255 rule as
        // AByte.
        _colourRgb.GetBytes(out red, out green, out blue);
        alpha = (byte)(A * 255f);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void GetUShorts(out ushort red, out ushort green, out ushort blue, out ushort alpha)
    {
        _colourRgb.GetUShorts(out red, out green, out blue);
        alpha = (ushort)(A * ushort.MaxValue);
    }

    /// <summary>
    /// Despite the name, the bytes are packed R, G, B, A from high to low, which matches the order
    /// the uint constructor reads.
    /// </summary>
    public uint Argb
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (uint)RByte << 24 |
               (uint)GByte << 16 |
               (uint)BByte << 8 |
               AByte;
    }

    public ulong Argb64
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (ulong)RUShort << 48 |
               (ulong)GUShort << 32 |
               (ulong)BUShort << 16 |
               AUShort;
    }

    /// <summary>
    /// This gives the same bit layout as Argb64, so passing the result to the ulong constructor
    /// round-trips to within 1/65535 per channel.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ulong ToRgba64()
    {
        GetUShorts(out var red, out var green, out var blue, out var alpha);
        return (ulong)red << 48 |
               (ulong)green << 32 |
               (ulong)blue << 16 |
               alpha;
    }

    public string ToString(ColorFormat2 format, IFormatProvider? formatProvider = null)
        => format.Format<RgbColor>(R, G, B, formatProvider, A);

    /// <summary>
    /// Truncates every channel to a byte, so channels like 0.999 become 254 in the System.Drawing
    /// colour.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Color ToDrawingColor(RgbaColor colour)
    {
        colour.GetBytes(out var red, out var green, out var blue, out var alpha);
        return Color.FromArgb(alpha, red, green, blue);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbColor ToRgbColor(RgbaColor colour)
        => colour.Rgb;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbaColor FromDrawingColor(Color colour)
        => new(colour.R, colour.G, colour.B, colour.A);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbaColor FromRgbColor(RgbColor colourRgb)
        => new(colourRgb, 1f);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbaColor FromFloatTuple((float R, float G, float B) colour)
        => new(colour.R, colour.G, colour.B, 1f);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbaColor FromFloatQuad((float R, float G, float B, float A) colour)
        => new(colour.R, colour.G, colour.B, colour.A);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbaColor FromByteTuple((byte R, byte G, byte B) colour)
        => new(colour.R, colour.G, colour.B, 255);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbaColor FromByteQuad((byte R, byte G, byte B, byte A) colour)
        => new(colour.R, colour.G, colour.B, colour.A);

    /// <summary>
    /// The signed value is reinterpreted bit for bit, so negative ints map to colours with red at
    /// 128 or above.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbaColor FromInt32(int rgb32)
        => new((uint)rgb32);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbaColor FromUInt32(uint rgb32)
        => new(rgb32);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbaColor FromInt64(long rgb64)
        => new((ulong)rgb64);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbaColor FromUInt64(ulong rgb64)
        => new(rgb64);

    /// <summary>
    /// The enum's underlying value is read as packed RGBA with red in the top byte, through the
    /// uint constructor.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbaColor FromNamedColor(NamedColor namedColor)
        => new((uint)namedColor);

    /// <summary>
    /// Failed parses return default (all channels zero) rather than throwing, and so do
    /// ParseWithProvider and ParseSpan.
    /// </summary>
    public static RgbaColor ParseString(string s)
    {
        if (!TryParseSpan(s.AsSpan(), null, out var result))
            return default;
        return result;
    }

    #region Comparisons

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool AreEqual(RgbaColor left, RgbaColor right)
        => left.Equals(right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool AreNotEqual(RgbaColor left, RgbaColor right)
        => !left.Equals(right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool MatchesColor(RgbaColor left, Color right)
        => left.Equals(FromDrawingColor(right));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool DiffersFromColor(RgbaColor left, Color right)
        => !left.Equals(FromDrawingColor(right));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool ColorMatches(Color left, RgbaColor right)
        => FromDrawingColor(left).Equals(right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool ColorDiffers(Color left, RgbaColor right)
        => !FromDrawingColor(left).Equals(right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object? obj)
    {
        if (obj is RgbaColor c)
            return Equals(c);
        return false;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(RgbaColor other)
        => _colourRgb.Equals(other._colourRgb) && (int)(A * 65535f) ==
            (int)(other.A * 65535f);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(RgbColor other)
        => _colourRgb.Equals(other);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode()
        => (int)(uint)(R * 255f) << 24 |
           (int)(uint)(G * 255f) << 16 |
           (int)(uint)(B * 255f) << 8 |
           (int)(uint)(A * 255f);

    #endregion

    /// <summary>
    /// Appends the text of the 16-bit-per-channel value from ToRgba64 and always returns true.
    /// </summary>
    public bool WriteTo(StringBuilder builder)
    {
        builder.Append(ToRgba64().ToString(Decoder2.Decode("")));
        return true;
    }

    #region Parsing


    /// <inheritdoc cref="IParsable{T}.Parse(string, IFormatProvider?)" />
    public static RgbaColor ParseWithProvider(string s, IFormatProvider? provider = null)
    {
        if (!TryParseSpan(s.AsSpan(), provider, out var result))
            return default;
        return result;
    }

    /// <inheritdoc cref="IParsable{T}.TryParse(string?, IFormatProvider?, out T)"/>
    public static bool TryParseString(string? s, IFormatProvider? provider, out RgbaColor result) 
        => TryParseSpan(s.AsSpan(), provider, out result);

    /// <inheritdoc cref="IParsable{T}.Parse(string, IFormatProvider?)" />
    public static RgbaColor ParseSpan(ReadOnlySpan<char> s, IFormatProvider? provider = null)
    {
        if (!TryParseSpan(s, provider, out var result))
            return default;
        return result;
    }

    public static bool TryParseSpan(ReadOnlySpan<char> s, IFormatProvider? provider, out RgbaColor result)
    {
        // Both prefixes are stripped in turn, so "#0xFF8000" is accepted as well as "#FF8000" and
        // "0xff8000".
        if (s.StartsWith("#", StringComparison.Ordinal))
            s = s[("#".Length)..];
        if (s.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            s = s[("0x".Length)..];
        // Twelve or more hex digits are read as 16 bits per channel. When there are fewer than 16
        // digits, opaque alpha 0xFFFF is appended, so "FFFF00000000" becomes 0xFFFF00000000FFFF,
        // which is opaque red.
        if (s.Length >= 12 && ulong.TryParse(s, NumberStyles.HexNumber, provider, out var adf))
        {
            if (s.Length < 16)
                adf = (adf << 16) | 0xFFFF;
            result = new RgbaColor(adf);
            return true;
        }

        // Reached when the 64-bit branch did not match, for example on shorter input. Six or seven
        // digits get alpha 0xFF appended, so "FF8000" becomes 0xFF8000FF, while eight digits are
        // taken as full RGBA.
        if (s.Length >= 6 && uint.TryParse(s, NumberStyles.HexNumber, provider, out var adk))
        {
            if (s.Length < 8)
                adk = (adk << 8) | 0xFF;
            result = new RgbaColor(adk);
            return true;
        }

        // This runs only when neither hex branch accepted the text. Comma-separated components are
        // tried first with the default ColorParser overload, then again with an extra argument of
        // 3.
        if (ColorParser.TryParse<RgbaColor, float>(s, out result, ",", provider, default, default, default, 0f))
            return true;
        if (ColorParser.TryParse<RgbaColor, float>(s, 3, out result, ",", provider, default, default, default, 0f))
            return true;

        // The alternate lookup lets the span be matched against NamedColor names without
        // allocating a string.
        var lookup = EnumHelpers.EnumInfo<NamedColor>.NameLookup.Lookup.GetAlternateLookup<ReadOnlySpan<char>>();
        if (lookup.TryGetValue(s, out var namedColor))
        {
            result = FromNamedColor(namedColor);
            return true;
        }

        return false;
    }

    static RgbaColor IParsable<RgbaColor>.Parse(string s, IFormatProvider? provider)
        => ParseWithProvider(s, provider);

    static bool IParsable<RgbaColor>.TryParse(string? s, IFormatProvider? provider, out RgbaColor result)
        => TryParseString(s, provider, out result);

    static RgbaColor ISpanParsable<RgbaColor>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider)
        => ParseSpan(s, provider);

    static bool ISpanParsable<RgbaColor>.TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out RgbaColor result)
        => TryParseSpan(s, provider, out result);

    #endregion

    /// <summary>
    /// The span points into this instance's own storage, so call it on a variable rather than a
    /// copy. Writes through the span change R, G, B and A.
    /// </summary>
    public unsafe Span<float> Components
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => MemoryMarshal.CreateSpan(ref Unsafe.As<Vector4, float>(ref _rgba), 4);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool TryFromFloatSpan(ReadOnlySpan<float> span, out RgbaColor result)
    {
        result = default;
        // Fewer than three floats fails and leaves result as default. Exactly three gives opaque
        // alpha 1, and four or more takes the first four and ignores the rest.
        if (span.Length < 3)
            return false;
        if (span.Length == 3)
        {
            var colourSpan = result.Components;

            span[..3].CopyTo(colourSpan);
            colourSpan[3] = 1f;
        }
        else
        {
            span[..4].CopyTo(result.Components);
        }

        return true;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryFormat(Span<float> span, out int written)
    {
        written = 0;
        // Fewer than three floats fails with nothing written. Exactly three receives RGB only, and
        // a longer span receives all four channels in its first four slots.
        if (span.Length < 3)
            return false;

        Span<float> colourSpan;
        if (span.Length == 3)
        {
            colourSpan = Components;
            colourSpan[..3].CopyTo(span);

            written = 3;
        }
        else
        {
            colourSpan = Components;
            colourSpan.CopyTo(span);
            written = 4;
        }

        return true;
    }

    int ITuple.Length => 4;

    public TypeCode GetTypeCode()
        => TypeCode.Object;

    /// <summary>
    /// Only the integer conversions are supported. Every other conversion target throws
    /// InvalidCastException.
    /// </summary>
    public bool ToBoolean(IFormatProvider? provider) => throw new InvalidCastException();

    public byte ToByte(IFormatProvider? provider) => throw new InvalidCastException();

    public char ToChar(IFormatProvider? provider) => throw new InvalidCastException();

    public DateTime ToDateTime(IFormatProvider? provider) => throw new InvalidCastException();

    public decimal ToDecimal(IFormatProvider? provider) => throw new InvalidCastException();

    public double ToDouble(IFormatProvider? provider) => throw new InvalidCastException();

    public short ToInt16(IFormatProvider? provider) => throw new InvalidCastException();

    /// <summary>
    /// The packed uint is reinterpreted, so colours with red at 128 or above give negative ints.
    /// </summary>
    public int ToInt32(IFormatProvider? provider) => (int)Argb;

    public long ToInt64(IFormatProvider? provider) => (long)Argb64;

    public sbyte ToSByte(IFormatProvider? provider) => throw new InvalidCastException();

    public float ToSingle(IFormatProvider? provider) => throw new InvalidCastException();

    /// <summary>
    /// The provider argument is ignored.
    /// </summary>
    public string ToString(IFormatProvider? provider)
        => ToString();

    public object ToType(Type conversionType, IFormatProvider? provider) => throw new InvalidCastException();

    public ushort ToUInt16(IFormatProvider? provider) => throw new InvalidCastException();

    public uint ToUInt32(IFormatProvider? provider) => Argb;

    public ulong ToUInt64(IFormatProvider? provider) => Argb64;

    #region Interface members under the names this version gives them
    /// <summary>
    /// These explicit implementations forward to the members above. The point axes X, Y and Z map
    /// to R, G and B, and alpha is left out.
    /// </summary>
    float IPoint3D.X => R;
    float IPoint3D.Y => G;
    float IPoint3D.Z => B;
    [UnscopedRef] ref Vector3 IVector3Tuple.Vector => ref RgbVectorRef;
    RgbColor IDescribedValue.Descriptor => Rgb;
    public string Format(ColorFormat2 format, IFormatProvider provider) => ToString(format, provider);
    /// <summary>
    /// The parameter named text actually receives floats, which TryFromFloatSpan turns into a
    /// colour under its 3-or-4 rules.
    /// </summary>
    static bool IParser<RgbaColor, float>.TryFromSpan(ReadOnlySpan<float> text, out RgbaColor result) => TryFromFloatSpan(text, out result);
    bool ISpanSearcher<float>.TryCopyTo(Span<float> span, out int index) => TryFormat(span, out index);
    #endregion
}
