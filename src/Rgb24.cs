/*
 * Defines a packed 3-byte pixel stored as blue, green, red in memory. It exposes that pixel
 * through several component interfaces: byte references by index, normalized X/Y/Z floats, Vector3
 * and RgbColor conversions, and span copy helpers. ColorCodeHelper reads bit fields out of a
 * PixelFormat value. IThreeComponent supplies default tuple access and a copy of the first three
 * components for any three-component type.
 */
#pragma warning disable CS0660,CS0661,CS1591
using System;
using System.Drawing.Imaging;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#nullable enable annotations

/// <summary>
/// Explicit offsets with Size 3 fix the byte order as blue at 0, green at 1 and red at 2, so Bytes,
/// the indexer, TryRead and TryWrite all see memory in that order.
/// </summary>
[StructLayout(LayoutKind.Explicit, Pack = 1, Size = 3)]
public struct Rgb24 :
  IPoint3D,
  INumericSet<byte>,
  IThreeComponent<byte>,
  IThreeComponentMarker,
  IProvider2,
  ISplittable,
  IRecordVisitor,
  IPixel<Rgb24, byte>,
  IEquatable<Rgb24>
{
    [FieldOffset(0)]
    public byte Blue;

    [FieldOffset(1)]
    public byte Green;

    [FieldOffset(2)]
    public byte Red;


    [MethodImpl(MethodImplOptions.AggressiveInlining),SpecialName]
    public static PixelFormat Sentinel()
    => PixelFormat.Format24bppRgb;

    [MethodImpl(MethodImplOptions.AggressiveInlining),SpecialName]
    public static int ComponentCount()
    => 3;

    [MethodImpl(MethodImplOptions.AggressiveInlining),SpecialName]
    public static int Length()
    => 3;

    static PixelFormat ILabeled.Label => Sentinel();

    static int ILabeled.Limit => ComponentCount();

    int ITuple.Length => Length();

    static ColorSet IProvider2.Default => RgbColor.GetSpec();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    static void ISplittable.Split(float x,
                        float y,
                        float z,
                        out float first,
                        out float second,
                        out float third)
    { var p = x;var q = y;var r = z;first=p;second=q;third=r; }

    /// <summary>
    /// The numeric set follows memory order, so First is Blue and Third is Red, while X, Y and Z
    /// below are Red, Green and Blue.
    /// </summary>
    ref byte INumericSet<byte>.Third => ref this[2];

    float IPoint3D.X
    => Red * (1 / 255f);

    ref byte INumericSet<byte>.Second => ref this[1];

    float IPoint3D.Y
    => Green * (1 / 255f);

    ref byte INumericSet<byte>.First => ref this[0];

    float IPoint3D.Z
    => Blue * (1 / 255f);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Vector3 ToVector3()
    => Vector3.Create(Red, Green, Blue) * (1 / 255f);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RgbColor ToRgbColor()
    => new(Red, Green, Blue);


    /// <summary>
    /// The index is added to the address of Blue with no range check, so callers must keep it
    /// between 0 and 2.
    /// </summary>
    public unsafe ref byte this[int index]
    { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => ref Unsafe.AsRef<byte>((byte*)Unsafe.AsPointer(ref Blue) + index); }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Rgb24(byte blue, byte green, byte red)
    { Blue = blue;Green = green;Red = red; }

    /// <summary>
    /// Each coordinate is scaled by 255 and cast, which drops the fraction: a Z of 0.5 gives 127.5,
    /// stored as a Blue of 127.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Accept<TPoint>(TPoint point) where TPoint : IPoint3D
    {
        this.Blue = (byte)(point.Z * 255f);
        this.Green = (byte)(point.Y * 255f);
        this.Red = (byte)(point.X * 255f);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsEqual(Rgb24 left, Rgb24 right)
    => left.Red == right.Red
    && left.Green == right.Green
    && left.Blue == right.Blue;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsNotEqual(Rgb24 left, Rgb24 right)
    => left.Red != right.Red || left.Green != right.Green || left.Blue != right.Blue;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Rgb24 FromGray(byte gray)
    => new(gray, gray, gray);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static RgbColor ToVector(Rgb24 color)
    => new(color.Red, color.Green, color.Blue);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Rgb24 FromVector(RgbColor color)
    => new(color.BlueByte, color.GreenByte, color.RedByte);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Rgb24 FromTuple((byte Blue, byte Green, byte Red) value)
    => new(value.Blue, value.Green, value.Red);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static
    (byte Blue, byte Green, byte Red) ToTuple(Rgb24 color)
    => (color.Blue, color.Green, color.Red);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public
    override bool Equals(object? obj) => obj is Rgb24 other && Equals(other);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(Rgb24 other)
    => Red == other.Red && Green == other.Green && Blue == other.Blue;

    /// <summary>
    /// The three bytes pack into separate bit ranges, so the hash is unique per color; red 1, green
    /// 2 and blue 3 give 0x010203.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public
    override int GetHashCode()
    => Red << 16 | Green << 8 | Blue;

    public unsafe Span<byte>
      Bytes
    { [MethodImpl(MethodImplOptions.AggressiveInlining)]
           get=> MemoryMarshal.CreateSpan(ref Blue, 3); }

    /// <summary>
    /// Only the first three bytes are read, in blue, green, red order. A shorter span returns false
    /// and leaves value at default.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool TryRead(ReadOnlySpan<byte> source, out Rgb24 value)
    {
        value = default;
        if (source.Length < 3)
            return false;

        source.Slice(0, 3).CopyTo(value.Bytes);
        return true;
    }

    /// <summary>
    /// Writes blue, green and red to the start of destination. On a short span nothing is written
    /// and written stays 0.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryWrite(Span<byte> destination,
                      out int written)
    {
        written = 0;
        if (destination.Length < 3)
            return false;
        Bytes.CopyTo(destination);
        written = 3;
        return true;
    }

}

public static class ColorCodeHelper
{
    /// <summary>
    /// Keeps the low 16 bits and compares them with 257, so a value whose low 16 bits are 256 or
    /// less is not extended.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsExtended(PixelFormat flags)
    => ((int)flags & 65535) >= 257;

    /// <summary>
    /// Takes bits 8 through 15; a value whose second byte is 0x20 gives 32.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static byte GetByteBits(PixelFormat flags)
    => (byte)((int)flags >> 8 & 255);

    /// <summary>
    /// Divides that byte by 8 and clamps the result to at least 1: 32 gives 4, while 4 gives 0 and
    /// is raised to 1.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static byte GetClampedEighth(PixelFormat flags)
    => (byte)int.Clamp(GetByteBits(flags) / 8, 1, 255);
}

public interface IThreeComponent<TComponent> :
  IElementKind,
  ILabeled,
  IBounded2,
  IColorChannels<TComponent>,
  ISpanSearcher<TComponent>,
  ITuple
where TComponent : struct,
              INumber<TComponent>,
              IMinMaxValue<TComponent>
{
    ref TComponent this[int index] { get; }

    object? ITuple.this[int index]
    => this[index];

    /// <summary>
    /// Copies indexes 0 to 2 through the ref indexer. Written counts the copied items and stays 0
    /// when destination holds fewer than three.
    /// </summary>
    bool ISpanSearcher<TComponent>.TryCopyTo(Span<TComponent> destination, out int written)
    {
        written = 0;
        if (destination.Length < 3)
            return false;
        for (; written < 3; written++)
            destination[written] = this[written];
        return true;
    }
}
