using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Pack = 1, Size = 1)]
public readonly struct TriBool : IOrderable<TriBool>, IComparable<TriBool>, IEquatable<TriBool>, IEquatable<bool?>, IEquatable<bool>, Checkable
{
    public static readonly TriBool Unknown = new(0);

    public static readonly TriBool TrueValue = new(1);

    public static readonly TriBool FalseValue = new(-1);

    [FieldOffset(0)]
    private readonly sbyte state;

    public bool IsUnknown
    {
        get => state == 0;
    }

    public bool IsUndefined
    {
        get => state == 0;
    }

    bool Checkable.IsEmpty => IsUnknown;

    public bool IsTrue
    {
        get => state >= 1;
    }

    public bool IsFalse
    {
        get => state <= -1;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private TriBool(sbyte value)
    {
        state = value;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool? ToNullableBool(TriBool value)
    {
        return value.state != 0 ? value.state >= 1 : null;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static TriBool FromNullableBool(bool? value)
    {
        return value != null ? (value.Value ? TrueValue : FalseValue) : Unknown;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static TriBool FromBool(bool value)
    {
        return value ? TrueValue : FalseValue;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsTrueOf(TriBool value)
    {
        return value.IsTrue;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsTrueValue(TriBool value)
    {
        return value.IsTrue;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsFalseOf(TriBool value)
    {
        return value.IsFalse;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(TriBool other)
    {
        if (state == other.state)
        {
            return true;
        }

        if (state >= 1 && other.state >= 1 || state <= -1 && other.state <= -1)
        {
            return true;
        }

        return false;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals([NotNullWhen(true)] object? obj)
    {
        return obj is TriBool y && Equals(y);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(bool? other)
    {
        if (other == null)
        {
            return state == 0;
        }

        return state >= 1 && other.Value || state <= -1 && !other.Value;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(bool other)
    {
        return state >= 1 && other || state <= -1 && !other;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode()
    {
        return state != 0 ? (state >= 1 ? 1 : -1) : 0;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int CompareTo(TriBool other)
    {
        return state switch
        {
            < 1 when state != 0 => other.state == 0 ? -1 : false.CompareTo(other.IsTrue),
            0 => other.state != 0 ? 1 : 0,
            _ => other.state == 0 ? -1 : true.CompareTo(other.IsTrue)
        };
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool AreEqual(TriBool left, TriBool right)
    {
        return left.state == right.state;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool AreNotEqual(TriBool left, TriBool right)
    {
        return left.state != right.state;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool EqualsBool(TriBool left, bool right)
    {
        return left.state >= 1 && right || left.state <= -1 && !right;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool NotEqualsBool(TriBool left, bool right)
    {
        return left.state >= 0 && !right || left.state <= 0 && right;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool BoolEquals(bool left, TriBool right)
    {
        return right.state >= 1 && left || right.state <= -1 && !left;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool BoolNotEquals(bool left, TriBool right)
    {
        return right.state >= 0 && !left || right.state <= 0 && left;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static TriBool ConfirmOrUnknown(TriBool value, bool expected)
    {
        return !value.IsUnknown && value.IsTrue == expected ? (expected ? TrueValue : FalseValue) : Unknown;
    }
}
