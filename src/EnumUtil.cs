#nullable enable

using System.Numerics;
using System.Runtime.CompilerServices;

/// <summary>
/// Flag tests and bit conversions for enum values of any underlying type.
/// </summary>
public static class EnumUtil {
	/// <summary>The enum's bits, widened to 64 bits (sign-extended for signed underlying types).</summary>
	public static ulong ToBits<T>(T value) where T : struct, Enum => Unsafe.SizeOf<T>() switch {
		1 => Unsafe.As<T, byte>(ref value),
		2 => Unsafe.As<T, ushort>(ref value),
		4 => Unsafe.As<T, uint>(ref value),
		_ => Unsafe.As<T, ulong>(ref value),
	};

	/// <summary>The enum value that has the given bits (the inverse of <see cref="ToBits{T}"/>).</summary>
	public static T FromBits<T>(ulong bits) where T : struct, Enum {
		switch (Unsafe.SizeOf<T>()) {
			case 1: { var b = (byte)bits; return Unsafe.As<byte, T>(ref b); }
			case 2: { var s = (ushort)bits; return Unsafe.As<ushort, T>(ref s); }
			case 4: { var i = (uint)bits; return Unsafe.As<uint, T>(ref i); }
			default: return Unsafe.As<ulong, T>(ref bits);
		}
	}

	/// <summary>True when every bit of <paramref name="flag"/> is set in <paramref name="value"/>.</summary>
	public static bool HasFlag<T>(T value, T flag) where T : struct, Enum => (ToBits(value) & ToBits(flag)) == ToBits(flag);

	public static bool HasFlags<T>(T value, T flags) where T : struct, Enum => HasFlag(value, flags);

	/// <summary>True when at least one bit of <paramref name="flags"/> is set in <paramref name="value"/>.</summary>
	public static bool HasAnyFlag<T>(T value, T flags) where T : struct, Enum => (ToBits(value) & ToBits(flags)) != 0;

	public static T SetFlag<T>(T value, bool set, T flag) where T : struct, Enum
		=> FromBits<T>(set ? ToBits(value) | ToBits(flag) : ToBits(value) & ~ToBits(flag));

	/// <summary>The bitwise union of the values.</summary>
	public static T Merge<T>(params T[] values) where T : struct, Enum {
		ulong bits = 0;
		foreach (var value in values) bits |= ToBits(value);
		return FromBits<T>(bits);
	}

	/// <summary>Gives the bits that <paramref name="newValue"/> drops and adds against <paramref name="oldValue"/>; returns how many bits differ.</summary>
	public static int Diff<T>(T oldValue, T newValue, out T removed, out T added) where T : struct, Enum {
		ulong before = ToBits(oldValue), after = ToBits(newValue);
		removed = FromBits<T>(before & ~after);
		added   = FromBits<T>(after & ~before);
		return BitOperations.PopCount(before ^ after);
	}

	/// <summary>The smallest of the values, by their numeric order.</summary>
	public static T Min<T>(params T[] values) where T : struct, Enum {
		var result = values[0];
		for (var i = 1; i < values.Length; i++)
			if (Comparer<T>.Default.Compare(values[i], result) < 0) result = values[i];
		return result;
	}

	public static bool AreEqual<T>(T left, T right) where T : struct, Enum => ToBits(left) == ToBits(right);
}
