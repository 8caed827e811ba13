/*
 * Describes rectangular pixel regions inside strided native memory in two forms, an untyped one
 * and one per element type, and converts between them; it also builds GDI+ target bitmaps from
 * packed sizing options. NativeBuffer3 and TypedNativeBuffer both clip a requested rectangle
 * against a source layout. From the row stride, width and height they derive a first-element
 * pointer, the padding at the end of each row and a byte length. ToBuffer and FromBuffer rebuild
 * one form from the other using the stored source view and bounds. ImageOptions keeps an optional
 * pixel format and resolution behind flag bits and passes itself to BitmapCanvas, which picks a
 * format, clones or allocates a bitmap, optionally draws the source into it and sets its DPI.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// The explicit layout lets several views share bytes. Header, Bounds and Column all start at
/// offset 0, Row, Step and Count sit at 4, 8 and 12, and Dimension overlays Step and Count at 8, so
/// writing Bounds also writes whichever of those ints it covers.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
public struct NativeBuffer3 : INativePointerSequence, IPointerHolder, IIndexable<nint>, ILengthed<nint, nuint>, IInterval<nint>, IUniformPair<nint>, IValuePair<nint, nint>, ITuple, IBoundsPair<nint, nint>, IColorChannels<nint>, IBounded2, ISpanSearcher<nint>, IHasStart<nint>, IStartable<nint>, IEnd<nint>, Checkable, IAddressable, IBounds<int>, IOffsettable<int>, IExtents<int>, IEquatable<NativeBuffer3>
{
    [FieldOffset(0)]
    internal readonly GenericPoint<int> Header;

    [FieldOffset(0)]
    internal readonly RectangleValue<int> Bounds;

    [FieldOffset(0)]
    internal readonly int Column;

    [FieldOffset(4)]
    internal readonly int Row;

    [FieldOffset(8)]
    internal readonly int Step;

    [FieldOffset(12)]
    internal readonly int Count;

    [FieldOffset(8)]
    internal readonly SizeValue<int> Dimension;

    /// <summary>
    /// Bytes at the end of each row that lie outside the region; Advance and ByteLength both
    /// subtract it from the stride.
    /// </summary>
    [FieldOffset(16)]
    private readonly int _offset;

    [FieldOffset(20)]
    private readonly int _left;

    [FieldOffset(24)]
    private readonly int _top;

    [FieldOffset(28)]
    private readonly PixelFormat _flags;

    [FieldOffset(32)]
    internal readonly NativeLayout Source;

    [FieldOffset(40)]
    private readonly int _stride;

    [FieldOffset(48)]
    private readonly Lifecycle _layout;

    /// <summary>
    /// Start of the source memory. Pointer adds the row and column offsets to it, and Equals
    /// compares it directly.
    /// </summary>
    [FieldOffset(52)]
    private readonly unsafe byte* _basePointer;

    /// <summary>
    /// Clips the source to the optional bounds and records the clipped rectangle, the source and
    /// the format. When a non-default format is given, the source's row stride must agree with it.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe NativeBuffer3(NativeLayout source, RectangleValue<int>? bounds = default, PixelFormat flags = default)
    {
        // A struct constructor must assign every field, so the overlapping fields are zeroed
        // first. The later write to Bounds then replaces the bytes it shares with Header, Column,
        // Row, Step, Count and Dimension.
        Header = default;
        Column = 0;
        Row = 0;
        Step = 0;
        Count = 0;
        Dimension = default;
        _stride = 0;
        _layout = default;
        _basePointer = default;
        // Strict is always false here, whereas the typed constructor lets its caller choose.
        RectangleValue<int> clipped = TransformFactory.Clip<NativeLayout, int>(source, bounds, false, KindOptions.ElementKind.Pixel);
        if (flags != default)
        {
            // Throws ArgumentOutOfRangeException when RowStride differs from the clamped value
            // ColorCodeHelper derives from the format; default flags skip the check.
            ArgumentOutOfRangeException.ThrowIfNotEqual(source.RowStride, (int)ColorCodeHelper.GetClampedEighth(flags), Decoder2.Decode(""));
        }

        Bounds = clipped;
        Source = source;
        // The trailing offset is taken from the source for the clipped width, and Advance and
        // ByteLength depend on it.
        _offset = source.GetOffset(clipped.WidthView);
        _left = clipped.Left;
        _top = clipped.Top;
        _flags = flags;
    }

    public RectangleValue<int> Bounds2 => Bounds;

    public int Column2 => Column;

    public int Row2 => Row;

    public int Step2 => Step;

    public int Count2 => Count;

    /// <summary>
    /// Packs width, height, stride and trailing offset into one StridedLayout; ToRaw and GetSpan
    /// pass this to callers.
    /// </summary>
    public StridedLayout Span
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new StridedLayout(Step, Count, Stride2, Offset2);
    }

    public int Offset2 => _offset;

    public NativeLayout Source2 => Source;

    public int Stride2 => _stride;

    public Lifecycle ElementLayout => _layout;

    public unsafe byte* BasePointer2 => _basePointer;

    /// <summary>
    /// Rows are stepped by the stride and columns by Advance. For example, stride 64, Row 2,
    /// Advance 4 and Column 3 give base + 128 + 12 = base + 140.
    /// </summary>
    public unsafe byte* Pointer
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => BasePointer2 + Stride2 * Row + Advance * Column;
    }

    unsafe void* IPointerHolder.Ptr => Pointer;

    public unsafe nint Address => (nint)Pointer;

    public Lifecycle LayoutCopy => ElementLayout;

    /// <summary>
    /// Covers every row of stride minus the unused tail of the last row. For example, stride 64,
    /// Count 3 and offset 24 give 192 − 24 = 168 bytes. The product is taken in long so it cannot
    /// overflow int.
    /// </summary>
    public long ByteLength
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (long)Stride2 * (long)Count2 - Offset2;
    }

    /// <summary>
    /// A zero or negative width or height counts as empty, whatever the pointer holds.
    /// </summary>
    public bool IsEmpty => Count2 <= 0 || Step <= 0;

    int IBounds<int>.Min => Step;

    int IBounds<int>.Max => Count;

    int IExtents<int>.Start => Column;

    int IExtents<int>.End => Row;

    /// <summary>
    /// Bytes per element, taken as the used part of a row divided by the width. For example, stride
    /// 64, offset 24 and Step 10 give 40 / 10 = 4. A width of zero yields 0 instead of dividing by
    /// zero, and integer division truncates any remainder.
    /// </summary>
    public int Advance
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Step == 0 ? 0 : (Stride2 - Offset2) / Step;
    }

    /// <summary>
    /// Both Length members and the End address come from ByteLength, so the interval runs from
    /// Pointer to the last byte of the region.
    /// </summary>
    nuint INativePointerSequence.Length => (nuint)ByteLength;

    nuint ILengthed<nint, nuint>.Length => (nuint)ByteLength;

    unsafe nint IHasStart<nint>.Start => (nint)Pointer;

    unsafe nint IEnd<nint>.End => (nint)Pointer + (nint)ByteLength;

    int ITuple.Length => 2;

    /// <summary>
    /// Presents the buffer as a (start, end) address pair. Index 0 is Address, 1 is Address plus
    /// ByteLength, and any other index returns null rather than throwing.
    /// </summary>
    object? ITuple.this[int index]
    {
        get
        {
            switch (index)
            {
                case 1:
                    return Address + (nint)ByteLength;
                case 0:
                    return Address;
            }

            return null;
        }
    }

    /// <summary>
    /// Equal when base pointer, column, row, width, height and stride match; offset, format, Source
    /// and layout are not compared.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe bool Equals(NativeBuffer3 other)
    {
        return (nint)BasePointer2 == (nint)other.BasePointer2 && Column == other.Column && Row == other.Row && Step2 == other.Step2 && Count2 == other.Count2 && Stride2 == other.Stride2;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object? obj)
    {
        if (obj is not NativeBuffer3 other)
        {
            return false;
        }

        return Equals(other);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode()
    {
        // Combines the computed Address with width, height and stride.
        return System.HashCode.Combine(Address, Step2, Count2, Stride2);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsEqual(NativeBuffer3 a, NativeBuffer3 b)
    {
        return a.Equals(b);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsNotEqual(NativeBuffer3 a, NativeBuffer3 b)
    {
        return !a.Equals(b);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectangleValue<int> GetBounds(NativeBuffer3 buffer)
    {
        return buffer.Bounds2;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static StridedLayout GetSpan(NativeBuffer3 buffer)
    {
        return buffer.Span;
    }

    /// <summary>
    /// The resulting layout starts at the region's first element rather than the source base, so it
    /// covers just this region with the Span's stride and offset.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe NativeLayout ToRaw(NativeBuffer3 buffer)
    {
        return new NativeLayout(buffer.Pointer, buffer.Span, buffer.LayoutCopy);
    }

    /// <summary>
    /// Wraps the whole raw layout, with no bounds and the default format, so the RowStride check in
    /// the constructor does not run.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static NativeBuffer3 FromRaw(NativeLayout raw)
    {
        return new NativeBuffer3(raw, null, default);
    }
}
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
public partial struct TypedNativeBuffer<T0, T1> : INativePointerSequence, IPointerHolder, IIndexable<nint>, ILengthed<nint, nuint>, IInterval<nint>, IUniformPair<nint>, IValuePair<nint, nint>, ITuple, IBoundsPair<nint, nint>, IColorChannels<nint>, IBounded2, ISpanSearcher<nint>, IHasStart<nint>, IStartable<nint>, IEnd<nint>, Checkable, IAddressable, IBounds<int>, IOffsettable<int>, IExtents<int>, IEquatable<TypedNativeBuffer<T0, T1>>, IEquatable<NativeBuffer3> where T0 : unmanaged, IPixelFormatValue<T0, T1> where T1 : struct, INumber<T1>, IMinMaxValue<T1>
{
    public static readonly int ElementSize;
    /// <summary>
    /// Becomes _flags in every typed buffer and is the format ToBuffer hands to NativeBuffer3.
    /// </summary>
    public static readonly PixelFormat DefaultOptions;
    public static readonly int Rank;
    public static readonly int MaxExtent;
    /// <summary>
    /// Column, Row, Step and Count are adjacent in a Pack = 1 sequential struct. Bounds
    /// reinterprets a ref to Column and Ranges a ref to Step, so reordering these fields changes
    /// what those properties read.
    /// </summary>
    internal readonly int Column;
    internal readonly int Row;
    internal readonly int Step;
    internal readonly int Count;

    /// <summary>
    /// Row padding past the region: the stride minus width times element size.
    /// </summary>
    private readonly int _offset;

    private readonly int _left;

    private readonly int _top;

    private readonly PixelFormat _flags;

    /// <summary>
    /// Header through _start are filled from the source view in this order. HeaderView reads them
    /// back by reinterpreting a ref to Header as a NativeLayoutRef, so their order and types must
    /// stay as declared.
    /// </summary>
    internal readonly int Header;

    private readonly int _headerPart1;

    private readonly int _stride;

    private readonly int _headerPart2;

    private readonly Lifecycle _layout;

    /// <summary>
    /// _start is the first element of the source; _origin is the first element of the clipped
    /// region, computed from it.
    /// </summary>
    private readonly unsafe T0* _start;
    private readonly unsafe T0* _origin;

    /// <summary>
    /// Wraps the pointer, packed layout and lifecycle in a NativeLayoutRef and clips it
    /// non-strictly.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe TypedNativeBuffer(T0* pointer, PackedLayout<T0> layout, RectangleValue<int>? bounds = default, Lifecycle lifecycle = default)
        : this(new NativeLayoutRef<T0>(pointer, layout, lifecycle), bounds, false)
    {
    }

    /// <summary>The part of <paramref name="view"/> within <paramref name="bounds"/> (all of it when null); when strict, bounds outside the view throw.</summary>
    public unsafe TypedNativeBuffer(NativeLayoutRef<T0> view, RectangleValue<int>? bounds, bool strict)
    {
        RectangleValue<int> clipped = TransformFactory.Clip<NativeLayoutRef<T0>, int>(view, bounds, strict, KindOptions.ElementKind.Pixel);
        Column = clipped.X;
        Row = clipped.Y;
        Step = clipped.Width;
        Count = clipped.Height;
        Header = view.Rows;
        _headerPart1 = view.Cols;
        _stride = view.Capacity;
        _headerPart2 = view.Offset;
        _layout = view.Flags;
        _start = view.ElementAddress;
        // For example, stride 64, width 10 and 4-byte elements give _offset = 64 − 40 = 24.
        _offset = _stride - Step * sizeof(T0);
        _left = clipped.X;
        _top = clipped.Y;
        _flags = DefaultOptions;
        // The row is stepped in bytes, then the column is added in elements. With stride 64, Row
        // 2, Column 3 and 4-byte elements, the origin is _start + 128 + 12 bytes.
        _origin = (T0*)((byte*)_start + (long)_stride * Row) + Column;
    }

    public int Column2 => Column;

    public int Row2 => Row;

    public int Step2 => Step;

    public int Count2 => Count;

    /// <summary>
    /// Returns a ref aliasing Step and Count inside this struct, not a copy.
    /// </summary>
    public ref SizeValue<int> Ranges => ref Unsafe.As<int, SizeValue<int>>(ref Unsafe.AsRef(in Step));

    public ref RectangleValue<int> Bounds => ref Unsafe.As<int, RectangleValue<int>>(ref Unsafe.AsRef(in Column));

    public PackedLayout<T0> Span
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new PackedLayout<T0>(Step, Count, Stride2);
    }

    public int Offset2 => _offset;

    public int Stride2 => _stride;

    public Lifecycle Layout2 => _layout;

    public unsafe T0* StartPointer => _start;

    public unsafe byte* StartBytes
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (byte*)StartPointer;
    }

    /// <summary>
    /// Rebuilds the original source view from the stored header fields; ToBuffer depends on it.
    /// </summary>
    public NativeLayoutRef<T0> HeaderView => Unsafe.As<int, NativeLayoutRef<T0>>(ref Unsafe.AsRef(in Header));

    public unsafe T0* Origin2 => _origin;

    public unsafe byte* OriginBytes
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (byte*)Origin2;
    }

    unsafe void* IPointerHolder.Ptr => OriginBytes;

    public unsafe nint Address => (nint)OriginBytes;

    public Lifecycle Shape => Layout2;

    /// <summary>
    /// Same rule as NativeBuffer3 but measured from the origin. For example, stride 64, three rows
    /// and offset 24 give 168 bytes.
    /// </summary>
    public long ByteLength
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (long)Stride2 * (long)Count - Offset2;
    }

    public bool IsEmpty => Count2 <= 0 || Step <= 0;

    int IBounds<int>.Min => Step;

    int IBounds<int>.Max => Count;

    int IExtents<int>.Start => Column;

    int IExtents<int>.End => Row;

    nuint INativePointerSequence.Length => (nuint)ByteLength;

    nuint ILengthed<nint, nuint>.Length => (nuint)ByteLength;

    unsafe nint IHasStart<nint>.Start => (nint)Origin2;

    unsafe nint IEnd<nint>.End => (nint)Origin2 + (nint)ByteLength;

    int ITuple.Length => 2;

    object? ITuple.this[int index]
    {
        get
        {
            switch (index)
            {
                case 1:
                    return Address + (nint)ByteLength;
                case 0:
                    return Address;
            }

            return null;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RectangleValue<int> GetBounds(TypedNativeBuffer<T0, T1> buffer)
    {
        return buffer.Bounds;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static SizeValue<int> GetRanges(TypedNativeBuffer<T0, T1> buffer)
    {
        return buffer.Ranges;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static PackedLayout<T0> GetSpan(TypedNativeBuffer<T0, T1> buffer)
    {
        return buffer.Span;
    }

    /// <summary>
    /// The view's first element is the origin, so coordinates into it are relative to the region;
    /// GetEnumerator relies on this.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe NativeLayoutRef<T0> ToPointerView(TypedNativeBuffer<T0, T1> buffer)
    {
        return new NativeLayoutRef<T0>(buffer.Origin2, buffer.Span, buffer.Shape);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe NativeLayout ToRaw(TypedNativeBuffer<T0, T1> buffer)
    {
        return new NativeLayout(buffer.Origin2, new StridedLayout(buffer.Step, buffer.Count, buffer.Stride2, buffer.Offset2), buffer.Shape);
    }

    /// <summary>
    /// Passes the whole source view plus the same bounds, so the NativeBuffer3 clips again to the
    /// same region instead of treating the origin as its start.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static NativeBuffer3 ToBuffer(TypedNativeBuffer<T0, T1> buffer)
    {
        return new NativeBuffer3((NativeLayout)buffer.HeaderView, buffer.Bounds, DefaultOptions);
    }

    /// <summary>
    /// Goes the other way, clipping the NativeBuffer3's source again with its recorded bounds.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static TypedNativeBuffer<T0, T1> FromBuffer(NativeBuffer3 buffer)
    {
        return new TypedNativeBuffer<T0, T1>((NativeLayoutRef<T0>)buffer.Source2, buffer.Bounds2, false);
    }

    /// <summary>
    /// With no bounds, the buffer covers the whole view.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static TypedNativeBuffer<T0, T1> FromPointerView(NativeLayoutRef<T0> view)
    {
        return new TypedNativeBuffer<T0, T1>(view, null, false);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static TypedNativeBuffer<T0, T1> FromRaw(NativeLayout raw)
    {
        return new TypedNativeBuffer<T0, T1>((NativeLayoutRef<T0>)raw, null, false);
    }

    /// <summary>
    /// Walks the full region one element at a time over the origin-based view, using the rectangle
    /// (0, 0, width, height).
    /// </summary>
    public PointerSliceEnumerator<T0> GetEnumerator()
    {
        return new PointerSliceEnumerator<T0>(ToPointerView(this), RectangleValue<int>.FromTuple((0, 0, Step2, Count2)), 1, 1, false);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe bool Equals(TypedNativeBuffer<T0, T1> other)
    {
        // Column and row are already folded into the origin, so only origin, width, height and
        // stride are compared.
        return (nint)Origin2 == (nint)other.Origin2 && Step == other.Step && Count2 == other.Count2 && Stride2 == other.Stride2;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe bool Equals(NativeBuffer3 other)
    {
        // A NativeBuffer3 stores the source start, so it is compared against _start, with column
        // and row checked separately.
        return (nint)StartBytes == (nint)other.BasePointer2 && Column == other.Column && Row == other.Row && Step == other.Step && Count2 == other.Count2 && Stride2 == other.Stride2;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object? obj)
    {
        // Only a boxed TypedNativeBuffer with the same type arguments can match; a boxed
        // NativeBuffer3 gives false.
        if (obj is not TypedNativeBuffer<T0, T1> b)
        {
            return false;
        }

        return Equals(b);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode()
    {
        return System.HashCode.Combine(Address, Step, Count2, Stride2);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsEqual(TypedNativeBuffer<T0, T1> a, TypedNativeBuffer<T0, T1> b)
    {
        return a.Equals(b);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsNotEqual(TypedNativeBuffer<T0, T1> a, TypedNativeBuffer<T0, T1> b)
    {
        return !a.Equals(b);
    }
}
/// <summary>
/// Stack-only holder for a target bitmap. Its Stretched flag decides both whether callers use the
/// bitmap and whether Release disposes the source.
/// </summary>
public ref struct BitmapCanvas
{
    private readonly bool _stretched;
    private readonly bool _ownsImage;
    private readonly Bitmap? _bitmap;
    private readonly Image? _image;

    /// <summary>
    /// The private constructor runs first and stores the source and its ownership flag before the
    /// bitmap is made.
    /// </summary>
    public BitmapCanvas(int width, int height, scoped in ImageOptions options, Image? source = null, Padding2 mode = Padding2.Align | Padding2.ResolutionFromSource | Padding2.CreateOnlySpecifiedFormat, PixelFormat pixelFormat = PixelFormat.Format32bppArgb)
        : this(in options, source)
    {
        Size size = new Size(width, height);
        _stretched = DrawingConversions.ValidateSize(size, options.Stretch);
        // Format priority: the format set in the options, then the source's format when Align is
        // set, otherwise the pixelFormat argument.
        PixelFormat? requested = options.PixelFormat;
        PixelFormat format;
        if (requested.HasValue)
        {
            format = requested.GetValueOrDefault();
        }
        else if (source != null && mode.HasFlag(Padding2.Align))
        {
            format = source.PixelFormat;
        }
        else
        {
            format = pixelFormat;
        }

        bool flag = source != null && mode.HasFlag(Padding2.Copy);
        Bitmap bitmap;
        // A Bitmap source of exactly the requested size is cloned in the chosen format; anything
        // else gets a blank bitmap.
        if (flag && source is Bitmap bitmap2 && bitmap2.Width == width && bitmap2.Height == height)
        {
            bitmap = bitmap2.Clone(DrawingConversions.ToRectangleAt(bitmap2.Size, 0, 0), format);
        }
        else
        {
            bitmap = new Bitmap(width, height, format);
        }

        _bitmap = bitmap;
        // With Copy set, the bitmap is cleared to transparent and the source is drawn stretched to
        // width by height, even after a clone.
        if (flag)
        {
            using Graphics graphics = Graphics.FromImage(Bitmap!);
            graphics.Clear(Color.Transparent);
            graphics.DrawImage(source!, 0, 0, width, height);
        }

        // Runs last because it dereferences the bitmap created above.
        ApplyResolution(in options, source, mode);
    }

    private BitmapCanvas(scoped in ImageOptions options, Image? source = null)
    {
        _image = source;
        _ownsImage = options.OwnsImage;
        _stretched = false;
        _bitmap = null;
    }

    private void ApplyResolution(in ImageOptions options, Image? source, Padding2 mode)
    {
        float dpiX;
        float dpiY;
        // One resolution in the options sets both axes; without it the source's DPI is used only
        // when ResolutionFromSource is set.
        if (options.Resolution.HasValue)
        {
            dpiX = options.Resolution.Value;
            dpiY = options.Resolution.Value;
        }
        else if (source == null || !mode.HasFlag(Padding2.ResolutionFromSource))
        {
            dpiX = 0f;
            dpiY = 0f;
        }
        else
        {
            dpiX = source.HorizontalResolution;
            dpiY = source.VerticalResolution;
        }

        // The negated comparison also rejects NaN, so only positive values on both axes are
        // applied; otherwise the bitmap keeps its own DPI.
        if (!(dpiX > 0f) || !(dpiY > 0f))
        {
            return;
        }

        // SetResolution is skipped when the bitmap already has these values.
        if (Bitmap!.HorizontalResolution != dpiX || Bitmap.VerticalResolution != dpiY)
        {
            Bitmap.SetResolution(dpiX, dpiY);
        }
    }

    public bool Stretched => _stretched;

    public Bitmap? Bitmap => _bitmap;

    public Image? Image => _image;

    /// <summary>
    /// Outputs the bitmap regardless. The return value is the Stretched result from ValidateSize,
    /// which the image effects treat as "use this bitmap".
    /// </summary>
    public bool TryGetBitmap(out Bitmap? bitmap)
    {
        bitmap = Bitmap;
        return Stretched;
    }

    /// <summary>
    /// Does nothing unless Stretched is true, and then disposes the source only when the options
    /// marked it as owned. The created Bitmap is never disposed here, because callers return it.
    /// </summary>
    public void Release()
    {
        if (!Stretched)
        {
            return;
        }

        if (Image is not null && _ownsImage)
        {
            Image.Dispose();
        }
    }

    public static bool IsStretched(BitmapCanvas canvas)
    {
        return canvas.Stretched;
    }
}
/// <summary>
/// A flag byte plus raw storage slots; a slot has meaning only while its flag bit is set.
/// </summary>
public struct ImageOptions
{
    private ImageOptionFlags _args;
    /// <summary>
    /// _1 holds the raw PixelFormat, valid only with PixelFormatSet; _0 holds the resolution, valid
    /// only with ResolutionSet.
    /// </summary>
    private int _1;
    private float _0;

    public bool OwnsImage => (_args & ImageOptionFlags.OwnsImageFlag) != 0;

    public bool Stretch => (_args & ImageOptionFlags.StretchFlag) != 0;

    [System.Text.Json.Serialization.JsonPropertyNameAttribute("")]
    public PixelFormat? PixelFormat
    {
        get
        {
            if ((_args & ImageOptionFlags.PixelFormatSet) == 0)
            {
                return null;
            }

            return (PixelFormat)_1;
        }
        set
        {
            if (value.HasValue)
            {
                _args |= ImageOptionFlags.PixelFormatSet;
                _1 = (int)value.Value;
            }
            else
            {
                // Clearing drops only the flag; the old value stays in _1 but is no longer
                // returned.
                _args &= ~ImageOptionFlags.PixelFormatSet;
            }
        }
    }

    public float? Resolution
    {
        get
        {
            if ((_args & ImageOptionFlags.ResolutionSet) == 0)
            {
                return null;
            }

            return _0;
        }
    }

    public static ImageOptions FromPixelFormat(PixelFormat format)
    {
        ImageOptions options = default;
        options.PixelFormat = format;
        return options;
    }

    /// <summary>
    /// Align is removed when the source has no alpha, so the canvas will not adopt that format, and
    /// a requested format without alpha is replaced by 32bpp ARGB. For example, a 24bpp RGB source
    /// with the default mode gives a 32bpp ARGB canvas unless the options set a format.
    /// </summary>
    public BitmapCanvas CreateCanvas(int width, int height, Image? source = null, Padding2 mode = Padding2.Align | Padding2.ResolutionFromSource | Padding2.CreateOnlySpecifiedFormat, PixelFormat pixelFormat = System.Drawing.Imaging.PixelFormat.Format32bppArgb)
    {
        return new BitmapCanvas(width, height, in this, source, source == null || GraphicsHelpers.IsAlphaPixelFormat(source.PixelFormat) ? mode : EnumHelpers.RemoveFlag(mode, Padding2.Align), GraphicsHelpers.IsAlphaPixelFormat(pixelFormat) ? pixelFormat : System.Drawing.Imaging.PixelFormat.Format32bppArgb);
    }

    /// <summary>
    /// Same rules as CreateCanvas, using the source's own width and height.
    /// </summary>
    public BitmapCanvas CreateCanvasFromImage(Image source, Padding2 mode = Padding2.Align | Padding2.ResolutionFromSource | Padding2.CreateOnlySpecifiedFormat, PixelFormat pixelFormat = System.Drawing.Imaging.PixelFormat.Format32bppArgb)
    {
        return new BitmapCanvas(source.Width, source.Height, in this, source, GraphicsHelpers.IsAlphaPixelFormat(source.PixelFormat) ? mode : EnumHelpers.RemoveFlag(mode, Padding2.Align), GraphicsHelpers.IsAlphaPixelFormat(pixelFormat) ? pixelFormat : System.Drawing.Imaging.PixelFormat.Format32bppArgb);
    }

    private enum ImageOptionFlags : byte
    {
        None = 0,
        PixelFormatSet = 2,
        ResolutionSet = 4,
        OwnsImageFlag = 16,
        StretchFlag = 32,
        CachedFlag = 64
    }
}
