using System.Globalization;
using System.Numerics;
using System;
using System.Runtime.CompilerServices;

#nullable enable


/// <summary>
/// The flag tests and edits of <see cref="EnumHelpers"/> (the rest of the class is in EnumHelpers.EnumInfo.cs).
/// </summary>
public static partial class EnumHelpers {
	private static ulong Bits<T0>(T0 value) where T0 : struct, Enum => EnumUtil.ToBits(value);

	private static T0 FromBits<T0>(ulong bits) where T0 : struct, Enum => EnumUtil.FromBits<T0>(bits);

	/// <summary>True when every bit of <paramref name="flag"/> is set in <paramref name="value"/>.</summary>
	public static bool HasFlag<T0>(T0 value, T0 flag) where T0 : struct, Enum => (Bits(value) & Bits(flag)) == Bits(flag);

	public static bool HasFlags<T0>(T0 value, T0 flags) where T0 : struct, Enum => HasFlag(value, flags);

	public static bool IsSet<T0>(T0 value, T0 flag) where T0 : struct, Enum => HasFlag(value, flag);

	public static bool klm<T0>(T0 value, T0 flag) where T0 : struct, Enum => HasFlag(value, flag);

	/// <summary>True when at least one bit of <paramref name="flags"/> is set in <paramref name="value"/>.</summary>
	public static bool HasAnyFlag<T0>(T0 value, T0 flags) where T0 : struct, Enum => (Bits(value) & Bits(flags)) != 0;

	public static bool HasAnyFlags<T0>(T0 value, T0 flags) where T0 : struct, Enum => HasAnyFlag(value, flags);

	public static bool AreEqual<T0>(T0 left, T0 right) where T0 : struct, Enum => Bits(left) == Bits(right);

	public static bool ValueEquals<T0>(T0 left, T0 right) where T0 : struct, Enum => Bits(left) == Bits(right);

	public static T0 SetFlag<T0>(T0 value, T0 flag) where T0 : struct, Enum => FromBits<T0>(Bits(value) | Bits(flag));

	/// <summary><paramref name="value"/> with <paramref name="flag"/> set when <paramref name="set"/> is true, cleared otherwise.</summary>
	public static T0 SetFlag<T0>(T0 value, bool set, T0 flag) where T0 : struct, Enum => set ? SetFlag(value, flag) : ClearFlag(value, flag);

	public static T0 SetFlags<T0>(T0 value, T0 flags) where T0 : struct, Enum => SetFlag(value, flags);

	/// <summary>Replaces the bits under <paramref name="mask"/> with those of <paramref name="flags"/>.</summary>
	public static T0 SetFlags<T0>(T0 value, T0 mask, T0 flags) where T0 : struct, Enum => SetMasked(value, mask, flags);

	public static T0 SetMasked<T0>(T0 value, T0 mask, T0 flags) where T0 : struct, Enum
		=> FromBits<T0>(Bits(value) & ~Bits(mask) | Bits(flags) & Bits(mask));

	/// <summary><paramref name="value"/> with <paramref name="flags"/> added when <paramref name="condition"/> holds.</summary>
	public static T0 SetFlagsIf<T0>(T0 value, bool condition, T0 flags) where T0 : struct, Enum => condition ? SetFlag(value, flags) : value;

	public static T0 Set<T0>(T0 value, T0 flags) where T0 : struct, Enum => SetFlag(value, flags);

	public static T0 ClearFlag<T0>(T0 value, T0 flag) where T0 : struct, Enum => FromBits<T0>(Bits(value) & ~Bits(flag));

	public static T0 ClearFlags<T0>(T0 value, T0 flags) where T0 : struct, Enum => ClearFlag(value, flags);

	public static T0 RemoveFlag<T0>(T0 value, T0 flag) where T0 : struct, Enum => ClearFlag(value, flag);

	/// <summary><paramref name="value"/> with the bits of <paramref name="flags"/> flipped.</summary>
	public static T0 Toggle<T0>(T0 value, T0 flags) where T0 : struct, Enum => FromBits<T0>(Bits(value) ^ Bits(flags));

	/// <summary><paramref name="whenTrue"/> when <paramref name="condition"/> holds, else <paramref name="whenFalse"/>.</summary>
	public static T0 Select<T0>(T0 whenFalse, bool condition, T0 whenTrue) where T0 : struct, Enum => condition ? whenTrue : whenFalse;

	/// <summary>Gives the bits dropped and added from <paramref name="oldValue"/> to <paramref name="newValue"/>; returns the bits that differ.</summary>
	public static T0 Diff<T0>(T0 oldValue, T0 newValue, out T0 removed, out T0 added) where T0 : struct, Enum {
		ulong before = Bits(oldValue), after = Bits(newValue);
		removed = FromBits<T0>(before & ~after);
		added   = FromBits<T0>(after & ~before);
		return FromBits<T0>(before ^ after);
	}

	public static T0 GetChanges<T0>(T0 oldValue, T0 newValue, out T0 removed, out T0 added) where T0 : struct, Enum => Diff(oldValue, newValue, out removed, out added);

	public static T0 Min<T0>(params T0[] values) where T0 : struct, Enum => EnumUtil.Min(values);

	/// <summary>The bit index of the single flag <paramref name="value"/> (its lowest set bit).</summary>
	public static int GetOrdinal<T0>(T0 value) where T0 : struct, Enum => BitOperations.TrailingZeroCount(Bits(value));

	public static int GetBitIndex<T0>(T0 value) where T0 : struct, Enum => GetOrdinal(value);

	/// <summary>Each single-bit value of the enum that is set in <paramref name="value"/>, with its ordinal.</summary>
	public static IEnumerable<EnumByteValue<T0>> SplitFlags<T0>(T0 value) where T0 : struct, Enum
		=> Enum.GetValues<T0>().Distinct().Where(flag => BitOperations.IsPow2(Bits(flag)) && HasFlag(value, flag)).Select(static flag => new EnumByteValue<T0>(flag));

	public static string GetName<T0>(T0 value) where T0 : struct, Enum => value.ToString();

	/// <summary>Formats the value: its name for an empty format, the symbol chosen by <paramref name="symbol"/> for "S", else as <see cref="Enum.ToString(string)"/>.</summary>
	public static string FormatValue<T0>(T0 value, string format, Func<T0, string> symbol) where T0 : struct, Enum
		=> string.IsNullOrEmpty(format) ? value.ToString() : format is "S" or "s" ? symbol(value) : value.ToString(format);

	/// <summary>Reads a number as an enum value; on failure gives <paramref name="fallback"/> and false.</summary>
	public static bool TryParseNumber<T0>(ReadOnlySpan<char> text, out T0 parsed, T0 fallback = default, NumberStyles styles = default, IFormatProvider? provider = null) where T0 : struct, Enum {
		if (long.TryParse(text, styles, provider, out var number)) {
			parsed = FromBits<T0>(unchecked((ulong)number));
			return true;
		}
		parsed = fallback;
		return false;
	}
}
