/*
 * Wraps one float channel value and converts it to and from 8-bit and 16-bit integer forms by
 * scaling with 255 or 65535 and truncating. Equality and hashing compare the truncated 16-bit
 * form, so two floats closer than one 16-bit step can count as equal, while the float overload of
 * Equals compares exactly. The From and To methods reinterpret the struct's memory as its float
 * field without scaling. That reinterpretation only holds while that float is the struct's only
 * instance field.
 */
using System;
using System.Numerics;
using System.CommandLine.Parsing;
using System.Runtime.CompilerServices;
using System.Globalization;
using System.Collections.Frozen;
using System.ComponentModel.DataAnnotations;

public struct ChannelValue
    : IEquatable<ChannelValue>, IEquatable<float>, IEquatable<ushort>, IEquatable<byte> {
    private readonly float x;
    /// <summary>
    /// Truncates rather than rounds: 0.5f gives 32767.5, which becomes 32767.
    /// </summary>
    public ushort UShortValue {[MethodImpl(MethodImplOptions.AggressiveInlining)]get { return (ushort)(x * 65535f); }}
    public byte ByteValue {[MethodImpl(MethodImplOptions.AggressiveInlining)]get { return (byte)(x * 255f); }}
    /// <summary>
    /// Always four uppercase hex digits of the 16-bit form, read with the invariant culture; 1.0f
    /// gives "FFFF".
    /// </summary>
    public string HexText => UShortValue.ToString("X4", CultureInfo.InvariantCulture);
    /// <summary>
    /// Maps s linearly onto R: an s of zero returns R.First, and each unit of s adds R.Length.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static float Remap(float s, FloatPair<float> R) { return R.First + (s * R.Length); }
    #region Equality Methods
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object? obj) {
        if (obj is ChannelValue cobj) {
            return Equals(cobj);
        }
        return false;
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(ChannelValue other) {
        // Both sides are scaled by 65535 and truncated, so 0.5f and 0.500001f both give 32767 and
        // are equal.
        return (int)(x * 65535f) == (int)(other.x * 65535f);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode() {
        // Uses the same truncated 16-bit value as Equals(ChannelValue), so values that compare
        // equal also hash equal.
        return (int)(x * 65535f);
    }
    #endregion Equality Methods
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override string ToString() { return HexText; }
    #region Universal values
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(float other) { return x.Equals(other); }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(byte other) { return ByteValue.Equals(other); }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(ushort other) { return UShortValue.Equals(other); }
    #endregion Universal values
    #region Operator Methods
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsEqualValue(ChannelValue a, ChannelValue b) {
        return a.Equals(b);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsNotEqualValue(ChannelValue a, ChannelValue b) {
        return !a.Equals(b);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static float ToFloat(ChannelValue c) {
        // Reinterprets the struct's bytes as its float field, with no scaling.
        return Unsafe.As<ChannelValue, float>(ref c);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ushort ToUShort(ChannelValue c) {
        return c.UShortValue;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static byte ToByte(ChannelValue c) {
        return c.ByteValue;
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ChannelValue FromByte(byte c) {
        // 0.003921569f is about 1/255, so 255 maps to about 1.0 and 0 maps to 0.
        float r = c * 0.003921569f;
        return Unsafe.As<float, ChannelValue>(ref r);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ChannelValue FromUShort(ushort c) {
        // 1.5259022e-05f is about 1/65535, so 65535 maps to about 1.0.
        float r = c * 1.5259022e-05f;
        return Unsafe.As<float, ChannelValue>(ref r);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ChannelValue FromFloat(float f) {
        return Unsafe.As<float, ChannelValue>(ref f);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe ChannelValue MultiplyValues(ChannelValue a, ChannelValue b) {
        // Reads each argument's float through a pointer and multiplies them. The product is not
        // clamped, so a result above 1 stays above 1.
        float r = *(float*)&a * *(float*)&b;
        return Unsafe.As<float, ChannelValue>(ref Unsafe.AsRef(ref r));
    }
    #endregion Operator Methods
    #region ColorRanges

    /// <summary>
    /// The same factor of about 1/255 used by FromByte, placed in all three lanes for vector math.
    /// </summary>
    public static readonly Vector3 InverseByteScale = new Vector3(0.003921569f);
    public static readonly Vector3 InverseUShortScale = new Vector3(1.5259022e-05f);
    public static readonly FloatPair<float> PercentRange = new FloatPair<float>(0, 100);
    public static readonly FloatPair<float> ByteRange = new FloatPair<float>(0, byte.MaxValue);
    public static readonly FloatPair<float> TenBitRange = new FloatPair<float>(0, 1023);
    public static readonly FloatPair<float> UShortRange = new FloatPair<float>(0, ushort.MaxValue);
    #endregion ColorRanges
}
