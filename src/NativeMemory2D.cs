/*
 * Describes two-dimensional regions of unmanaged memory and walks their rows. StridedLayout holds
 * a checked shape: row count, column count, storage length and storage offset, from which it
 * derives a row stride. PackedLayout<T> and NativeLayoutRef<T> hold the same four values without
 * checks, in the same byte positions, so a reference to one can be read in place as the other's
 * shape. NativeLayout pairs a StridedLayout with a byte pointer and lifecycle flags, and
 * NativeLayoutRef<T> converts to and from it. PointerSliceEnumerator<T> takes a NativeLayoutRef<T>
 * and a rectangle, treats the view's Capacity as the byte distance between rows, and yields one
 * PointerSegment<T> per visited row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>
/// A ref struct, so it lives only on the stack and cannot outlive the view it walks; the nint-based
/// interfaces report Origin as the start address and Origin plus SpanLength as the end address.
/// </summary>
public unsafe ref struct PointerSliceEnumerator<T> : IEnumerator<PointerSegment<T>>, IEnumerator, IDisposable, INativePointerSequence, IPointerHolder, IIndexable<nint>, ILengthed<nint, nuint>, IInterval<nint>, IUniformPair<nint>, IValuePair<nint, nint>, ITuple, IBoundsPair<nint, nint>, IColorChannels<nint>, IBounded2, ISpanSearcher<nint>, IHasStart<nint>, IStartable<nint>, IEnd<nint>, Checkable, IAddressable, IBounds<int>, IOffsettable<int>, IExtents<int> where T : unmanaged, IElementKind {
    /// <summary>
    /// _rowCount and _colCount hold the exclusive end row and end column (Y + Height, X + Width),
    /// while _row and _stride hold the first row and first column, whatever the names suggest.
    /// </summary>
    private readonly int _rowCount;
    private readonly int _colCount;
    private readonly int _row;
    private readonly int _stride;
    private readonly int _spareA;
    /// <summary>
    /// Signed row step, negated for a reverse walk, so MoveNext only has to add it.
    /// </summary>
    private readonly int _spareB;
    private readonly int _spareC;
    /// <summary>
    /// The view's Capacity, used as the byte distance from one row start to the next.
    /// </summary>
    private readonly int _dimension;
    private readonly Lifecycle _lifecycle;
    /// <summary>
    /// Null means the walk has not started, which is how MoveNext knows to jump to Position instead
    /// of stepping.
    /// </summary>
    private T* _pointer;
    private int _column;
    private int _rowOffset;

    public int DimensionIndex => _dimension;

    private int Index => _column - (_row - 1);
    private int Size => _rowOffset - _stride;

    /// <summary>
    /// Yields the current row's start pointer plus the rectangle's first column and width, which
    /// stay the same on every row; the pointer is null before the first MoveNext.
    /// </summary>
    public PointerSegment<T> Current {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => new(_pointer, _column, _rowOffset);
    }

    /// <summary>
    /// Fixed at construction and equal to bounds.Height; MoveNext does not reduce it, and
    /// RemainingCols likewise stays equal to bounds.Width.
    /// </summary>
    public int RemainingRows => _rowCount - _row;
    public int RemainingCols => _colCount - _stride;

    /// <summary>
    /// Row index the walk starts from: the top row of the band, or the last row (end row minus one)
    /// when reversed.
    /// </summary>
    public int Position { get; }
    public T* Origin { get; }

    void* IPointerHolder.Ptr => (void*)Origin;

    /// <summary>
    /// True when the rectangle has zero height or zero width, because the start and end values then
    /// coincide.
    /// </summary>
    bool Checkable.IsEmpty => _row == _rowCount || _stride == _colCount;

    /// <summary>
    /// Start and End report the first row and first column, while Min and Max report the exclusive
    /// end row and end column.
    /// </summary>
    int IExtents<int>.Start => _row;
    int IExtents<int>.End => _stride;
    int IBounds<int>.Min => _rowCount;
    int IBounds<int>.Max => _colCount;

    /// <summary>Walks the rows of <paramref name="bounds"/> in <paramref name="view"/>, every <paramref name="rowStep"/>-th row, bottom up when <paramref name="reverse"/>.</summary>
    public PointerSliceEnumerator(NativeLayoutRef<T> view, RectangleValue<int> bounds, int columnStep, int rowStep, bool reverse) {
        // For bounds X = 3, Y = 2, Width = 10, Height = 3, the band covers rows 2 to 4, so
        // _rowCount is 5 and _colCount is 13.
        _rowCount = bounds.Y + bounds.Height;
        _colCount = bounds.X + bounds.Width;
        _row = bounds.Y;
        _stride = bounds.X;
        _spareA = columnStep;
        _spareB = reverse ? -rowStep : rowStep;
        _dimension = view.Capacity;
        _lifecycle = view.Flags;
        Origin = view.ElementAddress;
        // Reverse begins at the last row of the band so that the negated step climbs upward from
        // there.
        Position = reverse ? _rowCount - 1 : _row;
        _pointer = null;
        _column = bounds.X;
        _rowOffset = bounds.Width;
    }

    /// <summary>
    /// Converts the pointer's byte distance from Origin back to a row index; a pointer that has
    /// stepped above Origin gives a negative distance and so a negative row.
    /// </summary>
    private int CurrentRow => (int)(((byte*)_pointer - (byte*)Origin) / _dimension);

    /// <summary>
    /// With Capacity 100, rows 2 to 4 and a step of 2, the first call lands at byte 200 (row 2),
    /// the next at byte 400 (row 4), and the third at byte 600 (row 6), which is outside the band,
    /// so that call returns false.
    /// </summary>
    public bool MoveNext() {
        // The first call positions the pointer absolutely and later calls move it relatively; the
        // long cast keeps Position times Capacity from overflowing int before the pointer is
        // offset.
        _pointer = _pointer == null ? (T*)((byte*)Origin + (long)Position * _dimension) : (T*)((byte*)_pointer + (long)_spareB * _dimension);
        int row = CurrentRow;
        // After a false result the pointer stays outside the band, and further calls keep stepping
        // away from it, so Reset is needed to walk the rows again.
        return _dimension > 0 && row >= _row && row < _rowCount;
    }

    /// <summary>
    /// Clearing the pointer makes the next MoveNext start over at Position.
    /// </summary>
    public void Reset() => _pointer = null;

    bool IInterval<nint>.IsPoint() => SpanLength == 0;

    /// <summary>
    /// Computed as Capacity times the rectangle width minus the start row; for Capacity 100, width
    /// 10 and start row 2, it is 998.
    /// </summary>
    private long SpanLength => (long)DimensionIndex * (long)RemainingCols - Position;

    nuint INativePointerSequence.Length => (nuint)SpanLength;
    nuint ILengthed<nint, nuint>.Length => (nuint)SpanLength;

    nint IHasStart<nint>.Start => (nint)Origin;
    nint IValuePair<nint, nint>.Item1 => (nint)Origin;
    nint IStartable<nint>.Beginning => (nint)Origin;
    nint IEnd<nint>.End => (nint)Origin + (nint)SpanLength;
    nint IValuePair<nint, nint>.Item2 => (nint)Origin + (nint)SpanLength;

    int ITuple.Length => 2;
    /// <summary>
    /// Index 0 gives the start address and index 1 the end address; any other index gives null
    /// instead of throwing.
    /// </summary>
    object? ITuple.this[int index] => index switch { 1 => (object)((nint)Origin + SpanLength), 0 => (object)(nint)Origin, _ => null };

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    bool ISpanSearcher<nint>.TryCopyTo(Span<nint> destination, out int itemsWritten) {
        itemsWritten = 0;
        if (destination.Length < 2) { return false; }
        destination[0] = (nint)Origin;
        destination[1] = (nint)Origin + (nint)SpanLength;
        itemsWritten = 2;
        return true;
    }

    object IEnumerator.Current => Current;

    /// <summary>
    /// The enumerator owns no memory, so nothing is freed here and Origin stays valid for its
    /// owner.
    /// </summary>
    void IDisposable.Dispose() {
    }
}

/// <summary>
/// Explicit layout at fixed byte offsets, which PackedLayout&lt;T&gt; and NativeLayout rely on when
/// they read their own bytes as this type.
/// </summary>
[StructLayout(LayoutKind.Explicit, Pack = 1)]
public struct StridedLayout : IBounds<int>, Checkable, IAddressable, IEquatable<StridedLayout> {
    [FieldOffset(0)] private readonly int _width;
    [FieldOffset(4)] private readonly int _height;
    /// <summary>
    /// Shares offset 0 with _width, so Shape reads the same bytes as the row and column counts
    /// instead of holding its own copy.
    /// </summary>
    [FieldOffset(0)] private readonly SizeValue<int> _size;
    [FieldOffset(8)] private readonly int _stride;
    [FieldOffset(12)] private readonly int _z;

    /// <summary>
    /// Throws ArgumentOutOfRangeException unless the counts and storage length are positive, the
    /// offset is not negative, and the storage length is at least the row count plus the offset.
    /// </summary>
    public StridedLayout(int rowCount, int colCount, int storageLength, int storageOffset) {
        ArgumentOutOfRangeException.ThrowIfNegative(storageOffset);
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(rowCount);
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(colCount);
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(storageLength);
        // For rowCount 4 and offset 2, a storageLength of 5 throws while 6 is accepted; this keeps
        // RowStride at least 1.
        ArgumentOutOfRangeException.ThrowIfLessThan(storageLength, rowCount + storageOffset);
        // The row count goes into _width and the column count into _height, which is why RowCount
        // reads _width.
        _width = rowCount;
        _height = colCount;
        _stride = storageLength;
        _z = storageOffset;
    }

    public int RowCount => _width;
    public int ColCount => _height;
    public SizeValue<int> Shape => _size;
    public int StorageLength => _stride;
    public int StorageOffset => _z;
    int IBounds<int>.Min => RowCount;
    int IBounds<int>.Max => ColCount;
    bool Checkable.IsEmpty => IsDegenerate;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int StepBack(int x) => StorageLength - (x * RowStride);
    /// <summary>
    /// Multiplies as long so that a large storage length times the column count cannot overflow
    /// int.
    /// </summary>
    public long TotalSpan => (long)StorageLength * (long)ColCount;
    /// <summary>
    /// Rows times the derived stride; with 8 rows and stride 12 this is 96, which can be less than
    /// StorageLength because of the offset and integer division.
    /// </summary>
    public int ElementCount => RowCount * RowStride;
    /// <summary>
    /// A constructed instance always passes both checks; only a default or reinterpreted value can
    /// be degenerate, and IsPositive is always the opposite of IsDegenerate.
    /// </summary>
    public bool IsDegenerate => ColCount <= 0 || !(RowCount > 0);
    public bool IsPositive => RowCount > 0 && ColCount > 0;
    /// <summary>
    /// Integer division of the storage left after the offset; for storage 100, offset 4 and 8 rows,
    /// (100 − 4) / 8 gives 12.
    /// </summary>
    public int RowStride {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (StorageLength - StorageOffset) / RowCount;
    }

    public int CellCount {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => RowCount * ColCount;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static SizeValue<int> GetShape(StridedLayout bounds) => bounds.Shape;

    public override string ToString() {
        StringBuilder builder = new StringBuilder();
        builder.Append("NativeBounds2D");
        builder.Append(" { ");
        // Format always returns true, so a space always precedes the closing brace.
        if (Format(builder)) {
            builder.Append(' ');
        }
        builder.Append('}');
        return builder.ToString();
    }

    private bool Format(StringBuilder sb) {
        sb.Append("Width = ");
        sb.Append(_width.ToString());
        sb.Append(", Height = ");
        sb.Append(_height.ToString());
        sb.Append(", Size = ");
        sb.Append(_size.ToString());
        sb.Append(", Stride = ");
        sb.Append(_stride.ToString());
        sb.Append(", BaseOffset = ");
        sb.Append(_z.ToString());
        sb.Append(", Total = ");
        sb.Append(TotalSpan.ToString());
        sb.Append(", Bounds = ");
        sb.Append(ElementCount.ToString());
        sb.Append(", IsZero = ");
        sb.Append(IsDegenerate.ToString());
        sb.Append(", IsEmpty = ");
        sb.Append(IsPositive.ToString());
        sb.Append(", RowStride = ");
        sb.Append(RowStride.ToString());
        sb.Append(", Area = ");
        sb.Append(CellCount.ToString());
        return true;
    }

    public static bool operator !=(StridedLayout left, StridedLayout right) => !(left == right);
    public static bool operator ==(StridedLayout left, StridedLayout right) => left.Equals(right);

    /// <summary>
    /// Folds the five fields in declaration order with the same multiplier at each step; _size
    /// covers the same bytes as the counts, so they end up contributing twice.
    /// </summary>
    public override int GetHashCode() {
        return ((((EqualityComparer<int>.Default.GetHashCode(_width) * -1521134295 + EqualityComparer<int>.Default.GetHashCode(_height)) * -1521134295 + EqualityComparer<SizeValue<int>>.Default.GetHashCode(_size)) * -1521134295 + EqualityComparer<int>.Default.GetHashCode(_stride)) * -1521134295) + EqualityComparer<int>.Default.GetHashCode(_z);
    }

    public override bool Equals(object? obj) => obj is StridedLayout cast && Equals(cast);
    /// <summary>
    /// Compares every field that GetHashCode hashes, so equal layouts produce equal hash codes.
    /// </summary>
    public bool Equals(StridedLayout other) {
        return EqualityComparer<int>.Default.Equals(_width, other._width) && EqualityComparer<int>.Default.Equals(_height, other._height)
               && EqualityComparer<SizeValue<int>>.Default.Equals(_size, other._size) && EqualityComparer<int>.Default.Equals(_stride, other._stride)
               && EqualityComparer<int>.Default.Equals(_z, other._z);
    }
}


[StructLayout(LayoutKind.Sequential, Pack = 1)]
public unsafe partial struct PackedLayout<T> : IBounds<int>, Checkable, IAddressable, IEquatable<StridedLayout>, IEquatable<PackedLayout<T>> where T : struct, IElementKind {
    /// <summary>
    /// Four ints in declaration order with Pack = 1 sit at offsets 0, 4, 8 and 12, matching
    /// StridedLayout, which is what makes AsLayout and ShapeRef line up.
    /// </summary>
    private readonly int _width;
    private readonly int _height;
    private readonly int _stride;
    private readonly int _bounds;

    /// <summary>
    /// Returns a reference to this struct's own bytes read as a StridedLayout, with no copy and
    /// without running StridedLayout's constructor checks.
    /// </summary>
    public ref StridedLayout AsLayout => ref Unsafe.As<PackedLayout<T>, StridedLayout>(ref Unsafe.AsRef(in this));

    public int Rows => _width;
    public int Cols => _height;
    /// <summary>
    /// Reads the struct's leading bytes, the row and column counts, as a SizeValue&lt;int&gt;
    /// through a raw pointer to this instance.
    /// </summary>
    public ref SizeValue<int> ShapeRef => ref Unsafe.AsRef<SizeValue<int>>(Unsafe.AsPointer(ref Unsafe.AsRef(in this)));

    public int Capacity => _stride;
    public int Offset => _bounds;
    int IBounds<int>.Min => Rows;
    int IBounds<int>.Max => Cols;
    bool Checkable.IsEmpty => IsDegenerate;

    /// <summary>
    /// Stores the values without any checks, unlike StridedLayout, so zero or negative counts are
    /// accepted.
    /// </summary>
    public PackedLayout(int rows, int cols, int capacity, int offset = 0) {
        _width = rows;
        _height = cols;
        _stride = capacity;
        _bounds = offset;
    }

    public long TotalSpan => ((long)Capacity) * ((long)Cols);
    public int Padding { get; }
    public bool IsDegenerate => Cols <= 0 || !(Rows > 0);
    public bool IsPositive => Rows > 0 && Cols > 0;

    public int CellCount {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => Rows * Cols;
    }

    /// <summary>
    /// Compares field by field against the StridedLayout's public values, so a packed layout and a
    /// checked layout holding the same four numbers are equal.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(StridedLayout other) => Rows == other.RowCount && Cols == other.ColCount && Capacity == other.StorageLength && Offset == other.StorageOffset;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(PackedLayout<T> left, StridedLayout right) => left.Equals(right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(PackedLayout<T> left, StridedLayout right) => !left.Equals(right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static SizeValue<int> GetShapeRef(PackedLayout<T> gen) => gen.ShapeRef;

    /// <summary>
    /// Returns a copy of the reinterpreted bytes, carrying whatever values this instance holds
    /// without StridedLayout's checks.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static StridedLayout GetLayout(PackedLayout<T> gen) => gen.AsLayout;

    /// <summary>
    /// Copies the four values; the source already passed StridedLayout's checks, so the result
    /// holds valid values.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator PackedLayout<T>(StridedLayout layout) => new PackedLayout<T>(layout.RowCount, layout.ColCount, layout.StorageLength, layout.StorageOffset);

    public override string ToString() {
        StringBuilder builder = new StringBuilder();
        builder.Append("NativeGen2D");
        builder.Append(" { ");
        if (Format(builder)) {
            builder.Append(' ');
        }
        builder.Append('}');
        return builder.ToString();
    }

    private bool Format(StringBuilder sb) {
        sb.Append("Info = ");
        // Embeds the reinterpreted StridedLayout's own text, so the output nests one brace block
        // inside another.
        sb.Append(AsLayout.ToString());
        sb.Append(", Width = ");
        sb.Append(_width.ToString());
        sb.Append(", Height = ");
        sb.Append(_height.ToString());
        sb.Append(", Size = ");
        sb.Append(ShapeRef.ToString());
        sb.Append(", Stride = ");
        sb.Append(_stride.ToString());
        sb.Append(", BaseOffset = ");
        sb.Append(_bounds.ToString());
        sb.Append(", Total = ");
        sb.Append(TotalSpan.ToString());
        sb.Append(", Bounds = ");
        sb.Append(Padding.ToString());
        sb.Append(", IsZero = ");
        sb.Append(IsDegenerate.ToString());
        sb.Append(", IsEmpty = ");
        sb.Append(IsPositive.ToString());
        sb.Append(", RowStride = ");
        sb.Append(CellCount.ToString());
        return true;
    }

    public static bool operator !=(PackedLayout<T> left, PackedLayout<T> right) => !(left == right);
    public static bool operator ==(PackedLayout<T> left, PackedLayout<T> right) => left.Equals(right);
    /// <summary>
    /// Hashes the four ints in the same order that Equals(PackedLayout&lt;T&gt;) compares them.
    /// </summary>
    public override int GetHashCode() {
        return (((((EqualityComparer<int>.Default.GetHashCode(_width) * -1521134295) + EqualityComparer<int>.Default.GetHashCode(_height)) * -1521134295) + EqualityComparer<int>.Default.GetHashCode(_stride)) * -1521134295) + EqualityComparer<int>.Default.GetHashCode(_bounds);
    }

    public override bool Equals(object? obj) => obj is PackedLayout<T> cast && Equals(cast);
    public bool Equals(PackedLayout<T> other) {
        return EqualityComparer<int>.Default.Equals(_width, other._width) && EqualityComparer<int>.Default.Equals(_height, other._height)
               && EqualityComparer<int>.Default.Equals(_stride, other._stride) && EqualityComparer<int>.Default.Equals(_bounds, other._bounds);
    }
}

/// <summary>
/// Explicit layout: the first 16 bytes are a StridedLayout viewed through overlapping fields,
/// followed by the flags at offset 16 and the data pointer at offset 20.
/// </summary>
[StructLayout(LayoutKind.Explicit, Pack = 1)]
public unsafe struct NativeLayout : INativePointerSequence, IPointerHolder, IIndexable<nint>, ILengthed<nint, nuint>, IInterval<nint>, IUniformPair<nint>, IValuePair<nint, nint>, ITuple, IBoundsPair<nint, nint>, IColorChannels<nint>, IBounded2, ISpanSearcher<nint>, IHasStart<nint>, IStartable<nint>, IEnd<nint>, Checkable, IAddressable, IBounds<int>, IEquatable<NativeLayout> {
    /// <summary>
    /// Overlaps _width, _height, shapeBuffer, _stride and _bounds, so assigning this one field sets
    /// all of them.
    /// </summary>
    [FieldOffset(0)] internal readonly StridedLayout layout;

    [FieldOffset(0)] private readonly int _width;
    [FieldOffset(4)] private readonly int _height;
    [FieldOffset(0)] internal readonly SizeValue<int> shapeBuffer;
    [FieldOffset(8)] private readonly int _stride;
    [FieldOffset(12)] private readonly int _bounds;
    [FieldOffset(16)] private readonly Lifecycle _lifecycle;
    [FieldOffset(20)] private readonly byte* _ptr;

    /// <summary>
    /// Builds the layout through StridedLayout's constructor, so invalid dimensions throw here
    /// before the pointer is stored.
    /// </summary>
    public NativeLayout(void* ptr, int width, int height, int stride, int z, Lifecycle lifecycle = default) {
        layout = new(width, height, stride, z);
        _lifecycle = lifecycle;
        _ptr = (byte*)ptr;
    }

    /// <summary>
    /// Takes an already built layout unchanged, so no checks run on this path.
    /// </summary>
    public NativeLayout(void* ptr, StridedLayout bounds, Lifecycle lifecycle = default) {
        layout = bounds;
        _lifecycle = lifecycle;
        _ptr = (byte*)ptr;
    }

    public StridedLayout Layout => layout;
    /// <summary>
    /// SpareA through SpareD read the same bytes as the layout's RowCount, ColCount, StorageLength
    /// and StorageOffset.
    /// </summary>
    public int SpareA => _width;
    public int SpareB => _height;
    public SizeValue<int> ShapeView => shapeBuffer;
    public int SpareC => _stride;
    public int SpareD => _bounds;
    public Lifecycle Flags => _lifecycle;
    int IBounds<int>.Min => SpareA;
    int IBounds<int>.Max => SpareB;
    bool Checkable.IsEmpty => IsDegenerate;

    /// <summary>The padding at the end of a row when only <paramref name="width"/> elements of it are used.</summary>
    public int GetOffset(int width) => SpareC - width * RowStride;

    public byte* DataPointer => _ptr;
    public nint DataAddress => (nint)DataPointer;
    void* IPointerHolder.Ptr => (void*)DataPointer;

    /// <summary>
    /// SpareC times SpareB, computed as long; Length and End treat it as a byte count measured from
    /// DataPointer.
    /// </summary>
    public long TotalSpan => ((long)SpareC) * ((long)SpareB);
    public bool IsDegenerate => SpareB <= 0 || !(SpareA > 0);

    /// <summary>
    /// Same formula as StridedLayout.RowStride; for SpareC 100, SpareD 4 and SpareA 8 it gives 12.
    /// </summary>
    public int RowStride {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (SpareC - SpareD) / SpareA;
    }

    nuint INativePointerSequence.Length => (nuint)(TotalSpan);
    nuint ILengthed<nint, nuint>.Length => (nuint)(TotalSpan);
    nint IHasStart<nint>.Start => (nint)DataPointer;
    nint IEnd<nint>.End => (nint)DataPointer + (nint)TotalSpan;
    /// <summary>
    /// Index 0 gives the start address and index 1 the start plus TotalSpan; any other index gives
    /// null.
    /// </summary>
    object? ITuple.this[int index] => index switch { 1 => (nint)DataPointer + (nint)TotalSpan, 0 => (nint)DataPointer, _ => null };

    /// <summary>
    /// Equality needs the same pointer and the same five layout fields; the lifecycle flags are not
    /// compared.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(NativeLayout other) => (nint)DataPointer == (nint)other.DataPointer && layout == other.layout;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object? obj) => obj is NativeLayout other && Equals(other);

    /// <summary>
    /// Uses only the address truncated to int, so values that are equal, and therefore share a
    /// pointer, always hash the same.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode() => (int)DataAddress;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(NativeLayout left, NativeLayout right) => (nint)left.DataPointer == (nint)right.DataPointer && left.layout == right.layout;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(NativeLayout left, NativeLayout right) => (nint)left.DataPointer != (nint)right.DataPointer || left.layout != right.layout;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static SizeValue<int> GetShapeView(NativeLayout ctx) => ctx.ShapeView;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static StridedLayout GetLayout(NativeLayout ctx) => ctx.Layout;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static byte* GetDataPointer(NativeLayout ctx) => ctx.DataPointer;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public unsafe partial struct NativeLayoutRef<T> : INativePointerSequence, IPointerHolder, IIndexable<nint>, ILengthed<nint, nuint>, IInterval<nint>, IUniformPair<nint>, IValuePair<nint, nint>, ITuple, IBoundsPair<nint, nint>, IColorChannels<nint>, IBounded2, ISpanSearcher<nint>, IHasStart<nint>, IStartable<nint>, IEnd<nint>, Checkable, IAddressable, IBounds<int> where T : struct, IElementKind {
    /// <summary>
    /// Four leading ints in the same order as PackedLayout&lt;T&gt;, so ShapeRef and PackedRef can
    /// read them in place starting at _rows.
    /// </summary>
    private readonly int _rows;
    private readonly int _cols;
    private readonly int _capacity;
    private readonly int _offset;
    private readonly Lifecycle _flags;
    private readonly T* _pointer;

    /// <summary>
    /// Copies the packed values unchecked and stores the flags and typed pointer beside them.
    /// </summary>
    public NativeLayoutRef(T* pointer, PackedLayout<T> layout, Lifecycle flags = default) {
        _rows = layout.Rows;
        _cols = layout.Cols;
        _capacity = layout.Capacity;
        _offset = layout.Offset;
        _flags = flags;
        _pointer = pointer;
    }

    public int Rows => _rows;
    public int Cols => _cols;
    /// <summary>
    /// Both references point at _rows through a raw pointer; because _rows is the first field, the
    /// reinterpreted struct starts at the same bytes.
    /// </summary>
    public ref SizeValue<int> ShapeRef => ref Unsafe.AsRef<SizeValue<int>>(Unsafe.AsPointer(ref Unsafe.AsRef(in _rows)));
    public ref PackedLayout<T> PackedRef => ref Unsafe.AsRef<PackedLayout<T>>(Unsafe.AsPointer(ref Unsafe.AsRef(in _rows)));
    public int Capacity => _capacity;
    public int Offset => _offset;
    public Lifecycle Flags => _flags;
    int IBounds<int>.Min => Rows;
    int IBounds<int>.Max => Cols;
    bool Checkable.IsEmpty => IsDegenerate;

    /// <summary>
    /// Sets the offset to zero and, like the other constructor, performs no checks.
    /// </summary>
    public NativeLayoutRef(T* pointer, int rows, int cols, int capacity, Lifecycle flags = default) {
        _rows = rows;
        _cols = cols;
        _capacity = capacity;
        _offset = 0;
        _flags = flags;
        _pointer = pointer;
    }

    public T* ElementAddress => _pointer;
    public byte* BytePointer => (byte*)ElementAddress;
    public nint StartAddress => (nint)ElementAddress;
    void* IPointerHolder.Ptr => (void*)ElementAddress;

    /// <summary>
    /// Capacity times Cols as long; the tuple, Length and End use it as a byte count from
    /// BytePointer.
    /// </summary>
    public long TotalSpan => ((long)Capacity) * ((long)Cols);
    public bool IsDegenerate => Cols <= 0 || !(Rows > 0);

    int ITuple.Length => 2;
    object? ITuple.this[int index] => index switch { 0 => (nint)BytePointer, 1 => (nint)BytePointer + (nint)TotalSpan, _ => null };

    nuint INativePointerSequence.Length => (nuint)TotalSpan;
    nuint ILengthed<nint, nuint>.Length => (nuint)TotalSpan;
    nint IHasStart<nint>.Start => (nint)BytePointer;
    nint IEnd<nint>.End => (nint)BytePointer + (nint)TotalSpan;

    /// <summary>
    /// Lets callers write var (rows, cols, capacity, offset, pointer) = view; the flags are not
    /// returned.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Deconstruct(out int rows, out int cols, out int capacity, out int offset, out T* pointer) {
        rows = Rows;
        cols = Cols;
        capacity = Capacity;
        offset = Offset;
        pointer = ElementAddress;
    }

    /// <summary>
    /// Compares the pointer and the four layout values against NativeLayout's SpareA to SpareD; the
    /// flags are ignored on both sides.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool MatchesLayout(NativeLayout other) => (nint)BytePointer == (nint)other.DataPointer && _rows == other.SpareA && Cols == other.SpareB && Capacity == other.SpareC && Offset == other.SpareD;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool MatchesView(NativeLayoutRef<T> other) => (nint)ElementAddress == (nint)other.ElementAddress && _rows == other._rows && Cols == other.Cols && Capacity == other.Capacity && Offset == other.Offset;

    /// <summary>
    /// Accepts either a NativeLayout or a view of the same element type; anything else, including
    /// null, is unequal.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object? obj) {
        return obj switch { NativeLayout layout => MatchesLayout(layout), NativeLayoutRef<T> view => MatchesView(view), _ => false };
    }

    /// <summary>
    /// The truncated address alone, consistent with the equality checks, which all require the same
    /// address.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode() => (int)StartAddress;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(NativeLayoutRef<T> left, NativeLayoutRef<T> right) => (nint)left.ElementAddress == (nint)right.ElementAddress && left._rows == right._rows && left.Cols == right.Cols && left.Capacity == right.Capacity && left.Offset == right.Offset;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(NativeLayoutRef<T> left, NativeLayoutRef<T> right) => (nint)left.ElementAddress != (nint)right.ElementAddress || left._rows != right._rows || left.Cols != right.Cols || left.Capacity != right.Capacity || !(left.Offset == right.Offset);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(NativeLayoutRef<T> left, NativeLayout right) => left.MatchesLayout(right);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(NativeLayoutRef<T> left, NativeLayout right) => !left.MatchesLayout(right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static SizeValue<int> GetShapeRef(NativeLayoutRef<T> value) => value.ShapeRef;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static PackedLayout<T> GetPackedRef(NativeLayoutRef<T> value) => value.PackedRef;
    /// <summary>
    /// Builds the view through PackedLayout&lt;T&gt;'s unchecked constructor, so this direction
    /// never throws.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator NativeLayoutRef<T>(NativeLayout layout) => new NativeLayoutRef<T>((T*)layout.DataPointer, new PackedLayout<T>(layout.SpareA, layout.SpareB, layout.SpareC, layout.SpareD), layout.Flags);
    /// <summary>
    /// Goes through NativeLayout's checking constructor, so a view with Rows 4, Offset 2 and
    /// Capacity 5 throws ArgumentOutOfRangeException on conversion.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator NativeLayout(NativeLayoutRef<T> value) => new NativeLayout((void*)value.BytePointer, value.Rows, value.Cols, value.Capacity, value.Offset, value.Flags);
}
