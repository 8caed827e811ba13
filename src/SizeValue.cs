/*
 * Holds a width and a height as two numbers of any numeric struct type T, packed with no padding.
 * It also supplies the per-dimension add, subtract and multiply that RectangleValue uses to change
 * its size. The interface members expose the two values in one fixed order, Width then Height, for
 * span copies, tuple indexing, names and parsing. Conversions to the System.Drawing sizes use
 * checked int conversion, while the float types use saturating conversion. A size can also be
 * compared with a packed Pattern value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text.Json.Serialization;
#pragma warning disable CA1000

/// <summary>A size for representing the width and height of a rectangle,
/// or as a distance from an anchored top-left reference point of an object (e.g. relative coordinates).</summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public partial struct SizeValue<T> : IExtentPair<T>,
    IBounds<T>,
    IEquatable<SizeValue<T>>,
    Checkable,
    IAddressable,
    IDefaultProvider<SizeValue<T>>,
    IFactory<T, SizeValue<T>>,
    IFactory2<(T, T), SizeValue<T>>,
    IFactory<(T, T), SizeValue<T>>,
    IEquatable<Pattern>,
    IColorAdd<SizeValue<T>, T>,
    INamedTuple<SizeValue<T>, T>,
    IColorChannels<T>,
    IBounded2,
    ISpanSearcher<T>,
    ITuple,
    IAddOps<SizeValue<T>, T>,
    IParser<SizeValue<T>, T>,
    IParsable<SizeValue<T>>,
    ISpanParsable<SizeValue<T>>
    where T : struct, INumber<T>
{
    /// <summary>
    /// Cache for the component names, built on first request. Under concurrent first use it may be
    /// built more than once, with the same contents each time.
    /// </summary>
    private static string[]? componentNames;

    /// <summary>
    /// Runs once per closed generic type, before the first static member access or explicit
    /// constructor call, and registers the value converter for that T. A value made only with
    /// default does not trigger it.
    /// </summary>
    static SizeValue() {
        TypeDescriptor.AddAttributes(typeof(SizeValue<T>),
            new TypeConverterAttribute(typeof(ValueTypeConverter<SizeValue<T>, T>)));
    }

    /// <summary>
    /// The count of two agrees with ITuple.Length, Names, TryFromSpan and TryFormat.
    /// </summary>
    static int IBounded2.GetCount() => 2;

    int ITuple.Length => 2;

    /// <summary>
    /// Lead is the width and Trail is the height, the same mapping RectangleValue uses for its
    /// dimensions.
    /// </summary>
    T IExtentPair<T>.Lead => Width;

    T IExtentPair<T>.Trail => Height;

    /// <summary>Whether both the width and the height are zero.</summary>
    public bool IsEmpty => T.IsZero(Width) && T.IsZero(Height);

    /// <summary>
    /// The default size is zero by zero, so IsEmpty is true for it.
    /// </summary>
    static SizeValue<T> IDefaultProvider<SizeValue<T>>.Default => default;

    /// <summary>
    /// Converts in the opposite direction to FromTuple, returning the (Width, Height) tuple from a
    /// size.
    /// </summary>
    static (T, T) IFactory2<(T, T), SizeValue<T>>.Create(SizeValue<T> value) => ToTuple(value);

    /// <summary>
    /// Reuses TryFormat, so span copying needs at least two slots and writes Width first.
    /// </summary>
    bool ISpanSearcher<T>.TryCopyTo(Span<T> destination, out int written) => TryFormat(destination, out written);

    /// <summary>
    /// Uses T's equality operator. With floating-point T, a NaN dimension makes a size unequal to
    /// an identical copy.
    /// </summary>
    public bool Equals(SizeValue<T> other) => Width == other.Width && Height == other.Height;

    /// <summary>Adds two sizes.</summary>
    public static SizeValue<T> Add(SizeValue<T> left, SizeValue<T> right) => new(left.Width + right.Width, left.Height + right.Height);

    /// <summary>Subtracts a size from another.</summary>
    public static SizeValue<T> dir(SizeValue<T> left, SizeValue<T> right) => new(left.Width - right.Width, left.Height - right.Height);

    /// <summary>Multiplies two sizes.</summary>
    public static SizeValue<T> Multiply(SizeValue<T> left, SizeValue<T> right) => new(left.Width * right.Width, left.Height * right.Height);

    /// <summary>Compares with a size packed as the width in the upper and the height in the lower 16 bits.</summary>
    public bool Equals(Pattern other) {
        (int width, int height) = other.UnpackPair();
        // The unpacked ints are converted to T with CreateChecked, so a value outside T's range
        // throws OverflowException instead of returning false. For example, T = byte with an
        // unpacked width of 300 throws.
        return Width == T.CreateChecked(width) && Height == T.CreateChecked(height);
    }

    /// <summary>
    /// W and H are listed in the order used by the indexer and by TryFormat.
    /// </summary>
    static string[] INamedTuple<SizeValue<T>, T>.Names => componentNames ??= ["W", "H"];

    /// <summary>Creates a size from width and height.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public SizeValue(T width, T height) {
        Width = width;
        Height = height;
    }

    [Browsable(false)]
    public bool IsWidthEmpty {
        get;
    }

    [Browsable(false)]
    public bool IsHeightEmpty {
        get;
    }

    /// <summary>Width.</summary>
    [JsonIgnore, Browsable(false)]
    public T WidthView => Width;

    /// <summary>Width.</summary>
    [JsonPropertyName(""), DisplayName("")]
    public T Width { get; set; }

    /// <summary>Height.</summary>
    [JsonIgnore, Browsable(false)]
    public T HeightView => Height;

    /// <summary>Height.</summary>
    [JsonPropertyName(""), DisplayName("")]
    public T Height { get; set; }

    /// <inheritdoc />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object? obj) {
        // A boxed size with a different T, such as SizeValue<float> against SizeValue<int>, fails
        // this type test and is reported unequal.
        if (obj is SizeValue<T> o)
            return Equals(o);
        return false;
    }

    /// <inheritdoc />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode() {
        // Hashes the same two dimensions that Equals compares.
        return HashCode.Combine(Width, Height);
    }

    /// <inheritdoc />
    public override string ToString()
        => FormatUtil.FormatTuple<SizeValue<T>, T>(this, null, Permissions.Default, Decoder2.Decode(""), Decoder2.Decode(""),
            null, null, true, null, null, default) ?? "";

    /// <summary>Cast.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static GenericPoint<T> ToPoint(SizeValue<T> value) {
        // Width becomes X and Height becomes Y, which treats the size as an offset from a
        // reference point.
        return new(value.Width, value.Height);
    }

    /// <summary>Cast.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static SizeValue<T> FromTuple((T x, T y) value) {
        // The tuple's first element becomes Width and the second becomes Height.
        return new(value.x, value.y);
    }

    /// <summary>Cast.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static (T x, T y) ToTuple(SizeValue<T> value) {
        // Returns the dimensions in Width, Height order, the order FromTuple reads them back.
        return (value.Width, value.Height);
    }

    /// <summary>Creates a size with the same width and height.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static SizeValue<T> Square(T length) {
        // Square(5) gives a 5 by 5 size.
        return new(length, length);
    }

    /// <summary>Converts into a Size.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Size ToSize(SizeValue<T> value) {
        // Checked conversion throws OverflowException for values outside int's range. For example,
        // T = double with 3e9 throws, while 2.7 becomes 2.
        return new(int.CreateChecked(value.Width), int.CreateChecked(value.Height));
    }

    /// <summary>Converts into a SizeF.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static SizeF ToSizeF(SizeValue<T> value) {
        // Saturating conversion does not throw. With T = int, 16,777,217 becomes 16,777,216 as a
        // float.
        return new(float.CreateSaturating(value.Width), float.CreateSaturating(value.Height));
    }

    /// <summary>Converts into a Vector2.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector2 ToVector2(SizeValue<T> value) {
        // Produces the same two float values as ToSizeF, with Width as the first component.
        return new(float.CreateSaturating(value.Width), float.CreateSaturating(value.Height));
    }

    /// <summary>Cast.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RefPair<T> ToNumericPair(SizeValue<T> value) {
        // First holds Width and Second holds Height, the order FromNumericPair reads them back.
        return new(value.Width, value.Height);
    }

    /// <summary>Cast.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static SizeValue<T> FromNumericPair(RefPair<T> pair) {
        return new(pair.First, pair.Second);
    }

    #region IsEquatableReady & IsParsable
    /// <summary>
    /// An index other than 0 or 1 returns null instead of throwing, and each dimension is returned
    /// boxed.
    /// </summary>
    object? ITuple.this[int index] => index switch { 0 => Width, 1 => Height, _ => null };

    /// <inheritdoc />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool TryFromSpan(ReadOnlySpan<T> values, out SizeValue<T> result) {
        result = default;
        // A failed call leaves result as the zero default. Values after the first two are ignored,
        // so [3, 4, 9] gives 3 by 4.
        if (values.Length < 2) return false;
        result = new SizeValue<T>(values[0], values[1]);
        return true;
    }

    /// <inheritdoc />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryFormat(Span<T> destination, out int written) {
        written = 0;
        // When the span is too short, nothing is written and written stays 0. Otherwise exactly
        // two values are stored, Width first.
        if (destination.Length < 2) return false;
        destination[0] = Width;
        destination[1] = Height;
        written = 2;
        return true;
    }

    /// <inheritdoc />
    public static SizeValue<T> Parse(string text, IFormatProvider? provider = null)
        => ColorParser.TryParse<SizeValue<T>, T>(text.AsSpan(), out var value, ",", provider, default, default, default, default)
            ? value : default;

    /// <inheritdoc />
    public static bool TryParse(string text, IFormatProvider? provider, out SizeValue<T> result)
        => ColorParser.TryParse<SizeValue<T>, T>(text.AsSpan(), out result, ",", provider, default, default, default, default);

    /// <inheritdoc />
    public static SizeValue<T> Parse(ReadOnlySpan<char> text, IFormatProvider? provider = null)
        => ColorParser.TryParse<SizeValue<T>, T>(text, out var value, ",", provider, default, default, default, default)
            ? value : default;

    /// <inheritdoc />
    public static bool TryParse(ReadOnlySpan<char> text, IFormatProvider? provider, out SizeValue<T> result)
        => ColorParser.TryParse<SizeValue<T>, T>(text, out result, ",", provider, default, default, default, default);
    #endregion
}
