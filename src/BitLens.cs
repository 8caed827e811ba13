using System.Numerics;
using System.Runtime.CompilerServices;

/// <summary>
/// Provides bit manipulation helpers.
/// </summary>
public static class BitLens
{
	/// <summary>
	/// Gets the number of set bits (population count) in a <see cref="byte"/> value.
	/// </summary>
	/// <param name="value">The value to inspect.</param>
	/// <returns>The number of bits that are set to 1.</returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static int NumberSet(byte value)
		=> BitOperations.PopCount(value);

	/// <summary>
	/// Gets the number of set bits (population count) in a <see cref="ushort"/> value.
	/// </summary>
	/// <param name="value">The value to inspect.</param>
	/// <returns>The number of bits that are set to 1.</returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static int NumberSet(ushort value)
		=> BitOperations.PopCount(value);

	/// <summary>
	/// Gets the number of set bits (population count) in a <see cref="uint"/> value.
	/// </summary>
	/// <param name="value">The value to inspect.</param>
	/// <returns>The number of bits that are set to 1.</returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static int NumberSet(uint value)
		=> BitOperations.PopCount(value);

	/// <summary>
	/// Gets the number of set bits (population count) in a <see cref="ulong"/> value.
	/// </summary>
	/// <param name="value">The value to inspect.</param>
	/// <returns>The number of bits that are set to 1.</returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static int NumberSet(ulong value)
		=> BitOperations.PopCount(value);

	/// <summary>
	/// Swaps the two bytes of a <see cref="ushort"/> value.
	/// </summary>
	/// <param name="value">The value to reverse.</param>
	/// <returns>The reversed value.</returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static ushort Reverse(ushort value)
		=> Reverse(ref value);

	/// <summary>
	/// Swaps the two bytes of a <see cref="ushort"/> value in-place and returns a reference to it.
	/// </summary>
	/// <param name="value">The value to reverse.</param>
	/// <returns>A reference to the modified value.</returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static ref ushort Reverse(ref ushort value)
	{
		value = (ushort) ((value << 8) & 0xFF00 | (value >> 8));
		return ref value;
	}

	/// <summary>
	/// Checks whether the specified value is a power of two or zero.
	/// </summary>
	/// <param name="value">The value to check.</param>
	/// <returns><see langword="true"/> if <paramref name="value"/> is a power of two or zero; otherwise <see langword="false"/>.</returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsPow2(ulong value)
		=> (value & (value - 1)) == 0;
}
