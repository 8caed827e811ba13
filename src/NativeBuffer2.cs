/*
 * Wraps unmanaged pixel memory described by a StridedLayout, together with a PixelFormat, an owner
 * object and a flag saying whether disposing the buffer also disposes that owner. PinnedBuffer
 * adds a typed pixel pointer and a TypedNativeBuffer view over the same memory. That view is built
 * with the buffer's Access, so read-only buffers stay read-only in it. NativeBuffer3 and
 * NativeLayout views are made on demand from the byte pointer, layout and Access. PointerSegment
 * is a separate pointer, offset and length triple whose identity is the pointer alone.
 */
#pragma warning disable CS0660,CS0661,CS1591
using System;
using System.Drawing.Imaging;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;

#nullable enable annotations


public interface IThreeComponentMarker :
  IElementKind,
  ILabeled,
  IBounded2
{
    /// <summary>
    /// Every implementer of this marker reports a count of three.
    /// </summary>
    static int IBounded2.GetCount()
    => 3;
}

public class PinnedBuffer<TPixel, TChannel> :
  NativeBuffer2
, Checkable,
  IAddressable,
  ITuple
where TPixel : unmanaged,
              IPixel<TPixel, TChannel>
where TChannel : unmanaged,
              INumber<TChannel>,
              IMinMaxValue<TChannel>
{
    private readonly unsafe
     TPixel* basePointer;
    protected readonly
     TypedNativeBuffer<TPixel, TChannel> source;
    public unsafe TPixel*
      BasePointer
    => basePointer;

    public TypedNativeBuffer<TPixel, TChannel> Source => source;

    protected unsafe PinnedBuffer(TPixel* pointer, StridedLayout layout, PixelFormat format, object owner, bool ownsHandle, bool isReadOnly)
        : base(pointer, layout, format, owner, ownsHandle, isReadOnly)
    {
        basePointer = pointer;
        // The view is built after the base constructor has run, because Access reads the read-only
        // state set there.
        source = new TypedNativeBuffer<TPixel, TChannel>(pointer, layout, null, Access);
    }

    object? ITuple.this[int index]
    {
        get
        {
            // Index 0 gives the start address and index 1 gives the address just past the last
            // byte; for example, address 0x1000 with ByteLength 64 gives 0x1040. Any other index
            // gives null.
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
    public static TypedNativeBuffer<TPixel, TChannel>
      GetSource(PinnedBuffer<TPixel, TChannel> buffer)
    => buffer.source;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe NativeLayoutRef<TPixel>
      ToSpan(PinnedBuffer<TPixel, TChannel> buffer)
    => new(buffer.BasePointer, (PackedLayout<TPixel>)buffer.Layout, buffer.Access);
}

public abstract class NativeBuffer2 :
  NativeBuffer,
  INativePointerSequence,
  IPointerHolder,
  ILengthed<nint, nuint>
, IExtents<int>,
  IEquatable<NativeBuffer2>
{
    private readonly
     StridedLayout layout;
    public StridedLayout
      Layout
    => layout;

    /// <summary>
    /// The base length is the layout's total span minus its storage offset; a TotalSpan of 1200
    /// with a StorageOffset of 200 gives 1000 bytes.
    /// </summary>
    protected unsafe NativeBuffer2(void* pointer, StridedLayout layout, PixelFormat format, object owner, bool ownsHandle, bool isReadOnly)
        : base(pointer, layout.TotalSpan - layout.StorageOffset, isReadOnly)
    {
        this.layout = layout;
        this.format = format;
        this.owner = owner;
        this.ownsHandle = ownsHandle;
    }
    public int
      Width
    => Layout.RowCount;
    public int
      Height
    => Layout.ColCount;
    public int
      Depth
    => Layout.StorageLength;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static NativeBuffer3 GetSlice(NativeBuffer2 buffer)
    => buffer.Slice2;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe NativeLayout GetPointer(NativeBuffer2 buffer)
    => new(buffer.BytePointer, buffer.Layout, buffer.Access);

    int IExtents<int>.Start
    => default;

    int IExtents<int>.End
    => default;

    private readonly
     PixelFormat format;
    public PixelFormat Format
    => format;

    /// <summary>
    /// Each read creates a new view; nothing is cached.
    /// </summary>
    public NativeBuffer3
      Slice2
    => new(Pointer2, default, Format);

    private readonly
     object owner;
    public object
      Owner
    => owner;

    private bool ownsHandle;
    [JsonPropertyName("")]
    public bool OwnsHandle
    {
        get=> ownsHandle;
        set=> ownsHandle = value;
    }

    public Lifecycle
      Access
    => this.IsReadOnly ? Lifecycle.ReadOnly :
        default;

    public unsafe NativeLayout
      Pointer2
    => new(this.BytePointer, this.Layout, this.Access);

    protected virtual
    void OnRelease()
    { }

    /// <summary>
    /// Runs only on explicit disposal. OnRelease runs before the owner is disposed, so an override
    /// can still reach state the owner holds. The owner is disposed only when OwnsHandle is set and
    /// the owner implements IDisposable.
    /// </summary>
    protected sealed override
    void DisposeManaged(bool disposing)
    {
        if (!disposing)
            return;
        OnRelease();
        if(OwnsHandle)
        {
            (Owner as IDisposable)?.Dispose();
        }
    }
    
    /// <summary>
    /// Adds width, height and depth checks on top of the base comparison.
    /// </summary>
    public bool Equals(NativeBuffer2? other)
    => base.Equals(other)
      && Width == other.Width
      && Height == other.Height
      && Depth == other.Depth;
    public
    override bool Equals(object? obj)
    => Equals(obj as NativeBuffer2);
    public override
    int GetHashCode()
    => System.HashCode.Combine(Address, Width, Height, Depth);
}


public unsafe readonly struct PointerSegment<TElement>
       :
         IExtents<int>
where TElement : unmanaged,
              IElementKind
{
    private readonly
     TElement* pointer;
    public TElement*
      Pointer
    => pointer;

    private readonly
     int offset;
    public int
      Offset
    => offset;

    private readonly
     int length;
    public int
      Length
    => length;

    int IExtents<int>.Start => Offset;

    /// <summary>
    /// End is Offset plus Length; an offset of 4 and a length of 10 give an End of 14.
    /// </summary>
    int IExtents<int>.End => Offset + Length;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public PointerSegment(TElement* pointer,
             int offset,
             int length)
    { this.pointer = pointer;this.offset = offset;this.length = length; }

    /// <summary>
    /// Segments compare and hash by pointer only, so two segments with the same pointer but
    /// different offsets or lengths are equal.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public
    override bool Equals(object? obj) => obj is PointerSegment<TElement> other
         && Pointer == other.Pointer;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public
    override int GetHashCode() => (int)Pointer;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool Equal(PointerSegment<TElement> left, PointerSegment<TElement> right)
    => left.Pointer == right.Pointer;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool NotEqual(PointerSegment<TElement> left, PointerSegment<TElement> right)
    => left.Pointer != right.Pointer;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Split(out TElement* pointer,
                      out int offset,
                      out int length)
    { pointer = Pointer;offset = Offset;length = Length; }

    /// <summary>
    /// The point holds Offset and Length, not a start and an end.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static GenericPoint<int> ToRange(PointerSegment<TElement> segment)
    => new(segment.Offset, segment.Length);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static TElement* GetPointer(PointerSegment<TElement> segment)
    => segment.Pointer;
}
