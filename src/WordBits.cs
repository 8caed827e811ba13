/*
 * Splits a 32-bit value into its low and high 16-bit halves. The native-int versions keep only the
 * low 32 bits first.
 */
using System.Runtime.CompilerServices;

public static class WordBits
{
	/// <summary>
	/// Returns the low 16 bits of <paramref name="value"/>.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static ushort LowWord(uint value) => (ushort)(value & 0xFFFFu);

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static ushort LowWordNative(nint value) => (ushort)((uint)value & 0xFFFFu);

	/// <summary>
	/// For example, 0x12345678 gives 0x1234 here and 0x5678 from LowWord.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static ushort HighWord(uint value) => (ushort)((value >> 0x10) & 0xFFFF);

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static ushort HighWordNative(nint value) => HighWord((uint)value);
}
