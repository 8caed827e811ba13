using System;
using System.Runtime.CompilerServices;

public static partial class EnumHelpers
{
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	private static ulong Bits<T0>(T0 value) where T0 : struct, Enum => Unsafe.SizeOf<T0>() switch
	{
		1 => Unsafe.As<T0, byte>(ref value),
		2 => Unsafe.As<T0, ushort>(ref value),
		4 => Unsafe.As<T0, uint>(ref value),
		_ => Unsafe.As<T0, ulong>(ref value),
	};

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	private static T0 FromBits<T0>(ulong bits) where T0 : struct, Enum
	{
		T0 result = default;
		switch (Unsafe.SizeOf<T0>())
		{
			case 1: Unsafe.As<T0, byte>(ref result) = (byte)bits; break;
			case 2: Unsafe.As<T0, ushort>(ref result) = (ushort)bits; break;
			case 4: Unsafe.As<T0, uint>(ref result) = (uint)bits; break;
			default: Unsafe.As<T0, ulong>(ref result) = bits; break;
		}

		return result;
	}

	/// <summary>Whether <paramref name="value"/> has all the bits of <paramref name="flags"/>.</summary>
	public static bool HasFlags<T0>(T0 value, T0 flags) where T0 : struct, Enum => (Bits(value) & Bits(flags)) == Bits(flags);

	/// <summary>Whether <paramref name="value"/> has any bit of <paramref name="flags"/>.</summary>
	public static bool HasAnyFlag<T0>(T0 value, T0 flags) where T0 : struct, Enum => (Bits(value) & Bits(flags)) != 0;

	public static bool klm<T0>(T0 value, T0 flags) where T0 : struct, Enum => HasFlags(value, flags);

	public static bool kln<T0>(T0 value, T0 flags) where T0 : struct, Enum => HasAnyFlag(value, flags);

	public static T0 SetFlags<T0>(T0 value, T0 flags) where T0 : struct, Enum => FromBits<T0>(Bits(value) | Bits(flags));

	public static T0 ClearFlags<T0>(T0 value, T0 flags) where T0 : struct, Enum => FromBits<T0>(Bits(value) & ~Bits(flags));

	public static T0 SetFlagsIf<T0>(T0 value, bool condition, T0 flags) where T0 : struct, Enum => condition ? SetFlags(value, flags) : value;
}
