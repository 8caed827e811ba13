/*
 * Holds an axis-aligned rectangle as four numbers of any numeric struct type T, laid out as X, Y,
 * Width and Height with no padding. The interface members expose those four components in that
 * same order, whether through a span copy, a tuple index, component names or parsing, so generic
 * code that reads or writes them sees one layout. Arithmetic builds on SizeValue and GenericPoint
 * helpers: the size operations keep the position, and the position operations keep the size.
 * Conversions to the System.Drawing rectangles use checked int and saturating float conversion.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text.Json.Serialization;
#pragma warning disable CA2225

/// <summary>Rectangle type with named properties.</summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public partial struct RectangleValue<T>
    : IRectangleBase<T>,
        IOffsettable<T>,
        IExtents<T>,
        IBounds<T>,
        IBoundsPair2<T>,
        IExtentPair<T>,
        IEquatable<RectangleValue<T>>,
        Checkable,
        IAddressable,
        IDefaultProvider<RectangleValue<T>>,
        IFactory<(GenericPoint<T>, SizeValue<T>), RectangleValue<T>>,
        IFactory<(SizeValue<T>, GenericPoint<T>), RectangleValue<T>>,
        IFactory<(T, T, T, T), RectangleValue<T>>,
        IColorAdd<RectangleValue<T>, T>,
        INamedTuple<RectangleValue<T>, T>,
        IColorChannels<T>,
        IBounded2,
        ISpanSearcher<T>,
        ITuple,
        IAddOps<RectangleValue<T>, T>,
        IParser<RectangleValue<T>, T>,
        IParsable<RectangleValue<T>>,
        ISpanParsable<RectangleValue<T>>
    where T : struct, INumber<T>
{
    /// <summary>
    /// Cache for the component names, built on first request. Under concurrent first use it may be
    /// built more than once, each time with the same contents.
    /// </summary>
    private static string[]? componentNames;

    /// <summary>
    /// A static constructor of a struct runs once per closed generic type, before its first static
    /// member access or explicit constructor call. It registers the value converter for that T at
    /// runtime. A value made only with default does not trigger it.
    /// </summary>
    static RectangleValue() {
        TypeDescriptor.AddAttributes(typeof(RectangleValue<T>),
            new TypeConverterAttribute(typeof(ValueTypeConverter<RectangleValue<T>, T>)));
    }

    /// <summary>
    /// The count of four matches ITuple.Length, the Names array, TryFromSpan and TryFormat. Any new
    /// component would have to be added to all of them together.
    /// </summary>
    static int IBounded2.GetCount() => 4;

    int ITuple.Length => 4;

    /// <summary>
    /// Primary and Secondary map to the position, X then Y.
    /// </summary>
    T IBoundsPair2<T>.Primary => X;

    T IBoundsPair2<T>.Secondary => Y;

    /// <summary>
    /// Lead and Trail map to the dimensions, Width then Height.
    /// </summary>
    T IExtentPair<T>.Lead => Width;

    T IExtentPair<T>.Trail => Height;

    /// <summary>
    /// The default rectangle has all four components at zero, so IsEmpty is true for it.
    /// </summary>
    static RectangleValue<T> IDefaultProvider<RectangleValue<T>>.Default => default;

    /// <summary>
    /// Span copying reuses TryFormat, so it writes the same X, Y, Width, Height order and has the
    /// same length rule.
    /// </summary>
    bool ISpanSearcher<T>.TryCopyTo(Span<T> destination, out int written) => TryFormat(destination, out written);

    /// <summary>
    /// Compares all four components with T's equality operator. With floating-point T, a NaN
    /// component makes a rectangle unequal even to an identical copy.
    /// </summary>
    public bool Equals(RectangleValue<T> other) => X == other.X && Y == other.Y && Width == other.Width && Height == other.Height;

    /// <summary>
    /// The names are listed in the component order used by the indexer and by TryFormat, with W and
    /// H standing for Width and Height.
    /// </summary>
    static string[] INamedTuple<RectangleValue<T>, T>.Names => componentNames ??= ["X", "Y", "W", "H"];

    /// <summary>Creates a rectangle from its position and dimensions.</summary>
    public RectangleValue(T x, T y, T width, T height) {
        X = x;
        Y = y;
        Width = width;
        Height = height;
    }

    /// <summary>Creates a rectangle from a position and a size.</summary>
    public RectangleValue(GenericPoint<T> position, SizeValue<T> size) {
        // Copies the four values out of the point and the size, so later changes to those
        // arguments do not affect this rectangle.
        X = position.X;
        Y = position.Y;
        Width = size.Width;
        Height = size.Height;
    }

    /// <summary>Location.</summary>
    [JsonIgnore, Browsable(false)]
    public GenericPoint<T> Position {
        // Built from X and Y on every read, and there is no setter. Moving the rectangle means
        // assigning X and Y, or using AddPosition and the related methods.
        get => new(X, Y);
    }

    /// <summary>Size.</summary>
    [JsonIgnore, Browsable(false)]
    public SizeValue<T> Size {
        // Built from Width and Height on every read. Changing the returned size does not resize
        // this rectangle.
        get => new(Width, Height);
    }

    /// <summary>Location.</summary>
    [JsonPropertyName("")]
    public T X { get; set; }

    /// <summary>Location.</summary>
    [JsonPropertyName("")]
    public T Y { get; set; }

    /// <summary>Size.</summary>
    [JsonIgnore, Browsable(false)]
    public T WidthView {
        get => Width;
    }

    /// <summary>Size.</summary>
    [JsonPropertyName(""), DisplayName("")]
    public T Width { get; set; }

    /// <summary>Size.</summary>
    [JsonIgnore, Browsable(false)]
    public T HeightView {
        get => Height;
    }

    /// <summary>Size.</summary>
    [JsonPropertyName(""), DisplayName("")]
    public T Height { get; set; }

    /// <summary>Left edge.</summary>
    [Browsable(false)]
    public T Left => X;

    /// <summary>Top edge.</summary>
    [Browsable(false)]
    public T Top => Y;

    /// <summary>Test if rectangle has no dimensions.</summary>
    [Browsable(false)]
    public bool IsEmpty => T.IsZero(Width) && T.IsZero(Height);

    /// <inheritdoc />
    public override bool Equals(object? obj) {
        // A boxed rectangle with a different T, such as RectangleValue<float> against
        // RectangleValue<int>, fails this type test and is reported unequal even when the numbers
        // match.
        if (obj is RectangleValue<T> from) {
            return Equals(from);
        }
        return false;
    }

    /// <summary>Deconstructs the rectangle into its position and dimensions.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Deconstruct(out T x, out T y, out T w, out T h) {
        x = X;
        y = Y;
        w = Width;
        h = Height;
    }

    /// <summary>Creates a rectangle from a ValueTuple.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectangleValue<T> FromTuple((T x, T y, T w, T h) value) {
        // The tuple order is x, y, w, h, the same order used by the four-value constructor.
        return new(value.x, value.y, value.w, value.h);
    }

    /// <summary>Creates a rectangle from a ValueTuple.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectangleValue<T> FromPointAndSize((GenericPoint<T> loc, SizeValue<T> size) value) {
        // Takes X and Y from the point and Width and Height from the size.
        return new(value.loc.X, value.loc.Y, value.size.Width, value.size.Height);
    }

    /// <summary>Creates a rectangle from a ValueTuple.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectangleValue<T> FromSizeAndPoint((SizeValue<T> size, GenericPoint<T> loc) value) {
        // Gives the same rectangle as FromPointAndSize; only the tuple order differs, and the
        // point still supplies X and Y.
        return new(value.loc.X, value.loc.Y, value.size.Width, value.size.Height);
    }

    /// <summary>Gets the size of a rectangle.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static SizeValue<T> GetSize(RectangleValue<T> value) {
        return value.Size;
    }

    /// <summary>Converts into a Rectangle.<para>
    /// Rectangle uses 32-bit ints.</para></summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Rectangle ToRectangle(RectangleValue<T> value) {
        // Each component goes through int.CreateChecked, so an out-of-range value throws
        // OverflowException instead of wrapping. For example, T = long with X = 3,000,000,000
        // throws, and T = double with a width of 2.7 gives 2.
        return new(int.CreateChecked(value.X), int.CreateChecked(value.Y), int.CreateChecked(value.Width), int.CreateChecked(value.Height));
    }

    /// <summary>Converts into a RectangleF.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectangleF ToRectangleF(RectangleValue<T> value) {
        // Saturating conversion does not throw, but precision can be lost. With T = int, a width
        // of 16,777,217 becomes 16,777,216 as a float.
        return new(float.CreateSaturating(value.X), float.CreateSaturating(value.Y),
            float.CreateSaturating(value.Width), float.CreateSaturating(value.Height));
    }

    /// <inheritdoc />
    public override int GetHashCode() {
        // Hashes the same four components that Equals compares.
        return HashCode.Combine(X, Y, Width, Height);
    }

    /// <inheritdoc />
    public override string ToString()
        => FormatUtil.FormatTuple<RectangleValue<T>, T>(this, null, Permissions.Default, ", ", Decoder2.Decode(""),
            null, null, true, null, null, default) ?? "";

    /// <summary>Adds a size to a rectangle.</summary>
    /// <returns>Rectangle.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectangleValue<T> AddSize(RectangleValue<T> left, SizeValue<T> right) {
        // Only the dimensions change. For example, (1, 2, 10, 20) plus size (5, 5) gives (1, 2,
        // 15, 25).
        return new RectangleValue<T>(left.Position, SizeValue<T>.Add(left.Size, right));
    }

    /// <summary>Subtracts a size from a rectangle.</summary>
    /// <returns>Rectangle.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectangleValue<T> SubtractSize(RectangleValue<T> left, SizeValue<T> right) {
        // Uses SizeValue.dir, which subtracts per dimension without clamping. (1, 2, 10, 20) minus
        // size (3, 4) gives (1, 2, 7, 16), and for signed T a width of 2 minus 5 gives -3.
        return new RectangleValue<T>(left.Position, SizeValue<T>.dir(left.Size, right));
    }

    /// <summary>Adds a size to a rectangle.</summary>
    /// <returns>Rectangle.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectangleValue<T> AddFromSize(SizeValue<T> left, RectangleValue<T> right) {
        // Mirror of AddSize with the operands swapped: the position comes from the rectangle and
        // the sizes are summed.
        return new RectangleValue<T>(right.Position, SizeValue<T>.Add(right.Size, left));
    }

    /// <summary>Subtracts the size of a rectangle from a size.</summary>
    /// <returns>Rectangle.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectangleValue<T> SubtractFromSize(SizeValue<T> left, RectangleValue<T> right) {
        // Result size is the given size minus the rectangle's size, placed at the rectangle's
        // position. Size (10, 10) with rectangle (1, 2, 4, 3) gives (1, 2, 6, 7).
        return new RectangleValue<T>(right.Position, SizeValue<T>.dir(left, right.Size));
    }

    /// <summary>Multiplies the size of a rectangle by a size.</summary>
    /// <returns>Rectangle.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectangleValue<T> MultiplySize(RectangleValue<T> left, SizeValue<T> right) {
        // Multiplies per dimension and keeps the position. A rectangle sized (2, 3) times size (4,
        // 5) becomes sized (8, 15).
        return new RectangleValue<T>(left.Position, SizeValue<T>.Multiply(left.Size, right));
    }

    /// <summary>Moves the rectangle with an added coordinate offset value.</summary>
    /// <returns>Rectangle.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectangleValue<T> AddPosition(RectangleValue<T> left, GenericPoint<T> right) {
        // Only the position moves. (1, 2, 10, 20) moved by (10, 20) gives (11, 22, 10, 20).
        return new RectangleValue<T>(GenericPoint<T>.Add(left.Position, right), left.Size);
    }

    /// <summary>Moves the rectangle with a subtracted coordinate offset value.</summary>
    /// <returns>Rectangle.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectangleValue<T> SubtractPosition(RectangleValue<T> left, GenericPoint<T> right) {
        // Subtracts the offset from X and Y and keeps Width and Height. (11, 22, 10, 20) minus
        // (10, 20) gives (1, 2, 10, 20).
        return new RectangleValue<T>(GenericPoint<T>.Subtract(left.Position, right), left.Size);
    }

    /// <summary>Moves the rectangle with an added coordinate offset value.</summary>
    /// <returns>Rectangle.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectangleValue<T> AddToPosition(GenericPoint<T> left, RectangleValue<T> right) {
        // Mirror of AddPosition with the operands swapped; the size comes from the rectangle.
        return new RectangleValue<T>(GenericPoint<T>.Add(right.Position, left), right.Size);
    }

    /// <summary>Places the rectangle at a point minus its position.</summary>
    /// <returns>Rectangle.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectangleValue<T> SubtractFromPosition(GenericPoint<T> left, RectangleValue<T> right) {
        // The point comes first in the subtraction. Point (10, 10) with a rectangle at (3, 4)
        // gives position (7, 6), and the rectangle's size is kept.
        return new RectangleValue<T>(GenericPoint<T>.Subtract(left, right.Position), right.Size);
    }

    /// <summary>Adds two rectangles component-wise.</summary>
    /// <returns>Rectangle.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectangleValue<T> Add(RectangleValue<T> left, RectangleValue<T> right) {
        // Passes the whole rectangles to the generic VectorOperations helper, typed with this
        // struct as both operands and result and with T as the component type.
        return VectorOperations.Add<RectangleValue<T>, RectangleValue<T>, T>(left, right);
    }

    /// <summary>Subtracts two rectangles component-wise.</summary>
    /// <returns>Rectangle.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectangleValue<T> Subtract(RectangleValue<T> left, RectangleValue<T> right) {
        // Same generic route as Add, with subtraction.
        return VectorOperations.Subtract<RectangleValue<T>, RectangleValue<T>, T>(left, right);
    }

    #region IsEquatableReady & IsParsable
    /// <summary>
    /// Index order matches Names and TryFormat. An index outside 0 to 3 returns null instead of
    /// throwing, and each component is returned boxed.
    /// </summary>
    object? ITuple.this[int index] => index switch { 0 => X, 1 => Y, 2 => Width, 3 => Height, _ => null };

    /// <inheritdoc />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool TryFromSpan(ReadOnlySpan<T> values, out RectangleValue<T> result) {
        result = default;
        // A failed call leaves result as the all-zero default, set above.
        if (values.Length < 4) return false;
        // Only the first four values are read; the rest are ignored. [1, 2, 3, 4, 5] gives (1, 2,
        // 3, 4).
        result = new RectangleValue<T>(values[0], values[1], values[2], values[3]);
        return true;
    }

    /// <inheritdoc />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryFormat(Span<T> destination, out int written) {
        written = 0;
        // When the span is too short, nothing is written and written stays 0. A destination of
        // length 3 fails, and one of length 5 receives four values.
        if (destination.Length < 4) return false;
        destination[0] = X;
        destination[1] = Y;
        destination[2] = Width;
        destination[3] = Height;
        // written reports the four values actually stored, so the caller can slice the span
        // exactly.
        written = 4;
        return true;
    }

    /// <inheritdoc />
    public static RectangleValue<T> Parse(string text, IFormatProvider? provider = null)
        => ColorParser.TryParse<RectangleValue<T>, T>(text.AsSpan(), out var value, ",", provider, default, default, default, default)
            ? value : default;

    /// <inheritdoc />
    public static bool TryParse(string text, IFormatProvider? provider, out RectangleValue<T> result)
        => ColorParser.TryParse<RectangleValue<T>, T>(text.AsSpan(), out result, ",", provider, default, default, default, default);

    /// <inheritdoc />
    public static RectangleValue<T> Parse(ReadOnlySpan<char> text, IFormatProvider? provider = null)
        => ColorParser.TryParse<RectangleValue<T>, T>(text, out var value, ",", provider, default, default, default, default)
            ? value : default;

    /// <inheritdoc />
    public static bool TryParse(ReadOnlySpan<char> text, IFormatProvider? provider, out RectangleValue<T> result)
        => ColorParser.TryParse<RectangleValue<T>, T>(text, out result, ",", provider, default, default, default, default);
    #endregion
}
