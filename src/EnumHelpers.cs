using System;
using System.Runtime.CompilerServices;

public static partial class EnumHelpers
{
	// True when every bit of flag is set in value.
	public static bool HasFlag<T0>(T0 value, T0 flag) where T0 : struct, Enum => (Bits(value) & Bits(flag)) == Bits(flag);

	// True when any bit of flags is set in value.
	public static bool HasAnyFlag<T0>(T0 value, T0 flags) where T0 : struct, Enum => (Bits(value) & Bits(flags)) != 0;

	private static ulong Bits<T0>(T0 value) where T0 : struct, Enum => Unsafe.SizeOf<T0>() switch
	{
		1 => Unsafe.As<T0, byte>(ref value),
		2 => Unsafe.As<T0, ushort>(ref value),
		4 => Unsafe.As<T0, uint>(ref value),
		_ => Unsafe.As<T0, ulong>(ref value),
	};

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool AreEqual<T0>(T0 left, T0 right) where T0 : struct, Enum => EqualityComparer<T0>.Default.Equals(left, right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool HasFlags<T0>(T0 value, T0 flags) where T0 : struct, Enum => value.HasFlag(flags);
}
