/*
 * A four-byte value type that wraps one int, converts to and from it by reinterpreting memory, and
 * offers named instances for a few fixed codes.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Explicit layout with Size 4 and the one field at offset 0 gives the struct exactly an int's size
/// and layout, which both Unsafe.As calls depend on.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 4)]
public record struct ResultCode2
{
    [FieldOffset(0)]
    private readonly int value;

    public static ResultCode2 FromInt(int code)
    {
        // Reinterprets the int's bytes as the struct, since no constructor here sets value.
        return Unsafe.As<int, ResultCode2>(ref code);
    }

    public static int ToInt(ResultCode2 code)
    {
        return Unsafe.As<ResultCode2, int>(ref code);
    }

    /// <summary>
    /// As a record struct, two instances are equal when their wrapped ints are equal.
    /// </summary>
    public static readonly ResultCode2 MinusOne = FromInt(-1);
    public static readonly ResultCode2 Zero = FromInt(0);
    public static readonly ResultCode2 One = FromInt(1);
    public static readonly ResultCode2 Two = FromInt(2);
    public static readonly ResultCode2 Three = FromInt(3);
    public static readonly ResultCode2 Four = FromInt(4);
    public static readonly ResultCode2 Five = FromInt(5);
    public static readonly ResultCode2 Code101 = FromInt(101);
    public static readonly ResultCode2 Code102 = FromInt(102);
    public static readonly ResultCode2 Code103 = FromInt(103);
}
