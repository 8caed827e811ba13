using static System.Runtime.CompilerServices.Unsafe;

using System.Runtime.CompilerServices;

/// <summary>
///     Provides utility methods for working with value-types.
/// </summary>
public static class RefCast {
	/// <summary>
	///     Casts a value-type to a byte.
	/// </summary>
	/// <typeparam name="T">The type of value to cast from.</typeparam>
	/// <param name="source">The value to cast from.</param>
	/// <returns>A casted <see cref="byte" /> reference.</returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static ref byte AsByteRef<T>(ref T 
		source) where T : struct => ref As<T, byte>(ref source);

	/// <summary>
	///     Casts a value-type to a <see cref="ushort" />.
	/// </summary>
	/// <typeparam name="T">The type of value to cast from.</typeparam>
	/// <param name="source">The value to cast from.</param>
	/// <returns>A casted <see cref="ushort" /> reference.</returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static ref ushort AsUshortRef<T>(ref T 
		source) where T : struct => ref As<T, ushort>(ref source);

	/// <summary>
	///     Casts a value-type to a <see cref="uint" />.
	/// </summary>
	/// <typeparam name="T">The type of value to cast from.</typeparam>
	/// <param name="source">The value to cast from.</param>
	/// <returns>A casted <see cref="uint" /> reference.</returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static ref uint AsUintRef<T>(ref T 
		source) where T : struct => ref As<T, uint>(ref source);

	/// <summary>
	///     Casts a value-type to a <see cref="ulong" />.
	/// </summary>
	/// <typeparam name="T">The type of value to cast from.</typeparam>
	/// <param name="source">The value to cast from.</param>
	/// <returns>A casted <see cref="ulong" /> reference.</returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static ref ulong AsUlongRef<T>(ref T 
		source) where T : struct => ref As<T, ulong>(ref source);

	/// <summary>
	///     Casts a value-type from a <see cref="byte" />.
	/// </summary>
	/// <typeparam name="T">The type of value to cast into.</typeparam>
	/// <param name="source">The value to cast from.</param>
	/// <returns>A casted <typeparamref name="T" /> reference.</returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static ref T FromByteRef<T>(ref byte 
		source) where T : struct => ref As<byte, T>(ref source);

	/// <summary>
	///     Casts a value-type from a <see cref="ushort" />.
	/// </summary>
	/// <typeparam name="T">The type of value to cast into.</typeparam>
	/// <param name="source">The value to cast from.</param>
	/// <returns>A casted <typeparamref name="T" /> reference.</returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static ref T FromUshortRef<T>(ref ushort 
		source) where T : struct => ref As<ushort, T>(ref source);

	/// <summary>
	///     Casts a value-type from a <see cref="uint" />.
	/// </summary>
	/// <typeparam name="T">The type of value to cast into.</typeparam>
	/// <param name="source">The value to cast from.</param>
	/// <returns>A casted <typeparamref name="T" /> reference.</returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static ref T FromUintRef<T>(ref uint 
		source) where T : struct => ref As<uint, T>(ref source);

	/// <summary>
	///     Casts a value-type from a <see cref="ulong" />.
	/// </summary>
	/// <typeparam name="T">The type of value to cast into.</typeparam>
	/// <param name="source">The value to cast from.</param>
	/// <returns>A casted <typeparamref name="T" /> reference.</returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static ref T FromUlongRef<T>(ref ulong 
		source) where T : struct => ref As<ulong, T>(ref source);

	/// <summary>
	///     Casts a value-type from <typeparamref name="TSource" /> to <typeparamref name="TDestination" />.
	/// </summary>
	/// <typeparam name="TSource">The type of value to cast from.</typeparam>
	/// <typeparam name="TDestination">The type of value to cast into.</typeparam>
	/// <param name="source">The value to cast from.</param>
	/// <returns>A casted <typeparamref name="TDestination" /> reference.</returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static TDestination Reinterpret<TSource, TDestination>(TSource 
		source) where TSource : struct where TDestination : struct => As<TSource, TDestination>(ref source);
}
