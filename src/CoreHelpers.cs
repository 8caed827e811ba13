using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Numerics.Tensors;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;

/// <summary>
/// Provides general-purpose helper and extension methods for collections, enumerations and value types.
/// </summary>
public static class CoreHelpers
{
	/// <summary>
	/// Determines whether the collection is <see langword="null"/> or empty.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsNullOrEmpty<T>([NotNullWhen(false)] this IEnumerable<T>? items)
		=> items is null || !items.Any();

	/// <summary>
	/// Fills the dictionary with the key/value pairs selected from <paramref name="items"/>.
	/// </summary>
	public static TDic FillDictionary<TSource, TKey, TValue, TDic>([NotNull] this TDic dic,
														  IEnumerable<TSource>? items,
														  Func<TSource, TKey> keySelector,
														  Func<TSource, TValue> valueSelector,
														  Stage mechanisms = default)
		where TDic : IDictionary<TKey, TValue>
	{
		if (items is null) return dic;

		foreach (var item in items)
		{
			var key = keySelector(item);

			switch (mechanisms)
			{
				case Stage.Ignore:
					dic.Add(key, valueSelector(item));
					break;
				case Stage.UpdateAlways:
				case var _ when !dic.ContainsKey(key):
					dic[key] = valueSelector(item);
					break;
			}
		}

		return dic;
	}

	/// <summary>
	/// Advances the enumerator and returns <see langword="false"/> when advancing fails or throws.
	/// </summary>
	public static bool TryMoveNext<T>(this T p) where T : IEnumerator
	{
		try
		{
			return p.MoveNext();
		}
		catch
		{
			return false;
		}
	}

	/// <summary>
	/// Yields the results of <paramref name="tryFunc"/> for which it reports a match.
	/// </summary>
	public static IEnumerable<TResult> TrySelect<TSource, TResult>(this IEnumerable<TSource> source,
																	 Func<TSource, (bool isMatched, TResult result)> tryFunc)
	{
		foreach (var item in source)
		{
			var (isMatched, result) = tryFunc(item);
			if (!isMatched) continue;

			yield return result;
		}
	}

	/// <summary>
	/// Filters out <see langword="null"/> values from a collection of reference types.
	/// </summary>
	public static IEnumerable<TSource> WhereNotNull<TSource>(this IEnumerable<TSource?> source)
		where TSource : class
	{
		foreach (var item in source)
		{
			if (item is null) continue;

			yield return item;
		}
	}

	/// <summary>
	/// Projects each element of a sequence together with an additional state argument.
	/// </summary>
	public static IEnumerable<TResult> SelectWithState<TSource, TState, TResult>(this IEnumerable<TSource> source,
																				 Func<TSource, TState, TResult> selector,
																				 TState state)
	{
		foreach (TSource item in source)
		{
			yield return selector(item, state);
		}
	}

	/// <summary>
	/// Projects each element of a sequence together with two additional state arguments.
	/// </summary>
	public static IEnumerable<TResult> SelectWithStates<TSource, TState1, TState2, TResult>(this IEnumerable<TSource> source,
																						   Func<TSource, TState1, TState2, TResult> selector,
																						   TState1 state1,
																						   TState2 state2)
	{
		foreach (var e in source)
		{
			yield return selector(e, state1, state2);
		}
	}

	public static IEnumerable<TSource> WhereIf<TSource>(this IEnumerable<TSource>? source,
														bool condition,
														Func<TSource, bool> predicate)
	{
		if (source is null) return [];

		return condition ? source.Where(predicate) : source;
	}

	public static int GetSequenceHashCode<T>(this IEnumerable<T>? items,
											 IEqualityComparer<T>? comparer = null,
											 int count = 0)
	{
		if (items is null) return 0;

		HashCode hc = new();

		if (comparer is null)
		{
			if (count > 0)
			{
				foreach (T item in items)
				{
					if (count-- > 0)
						hc.Add(item);
				}
			}
			else
			{
				foreach (T item in items)
					hc.Add(item);
			}
		}
		else
		{
			if (count > 0)
			{
				foreach (T item in items)
				{
					if (count-- > 0)
						hc.Add(item, comparer);
				}
			}
			else
			{
				foreach (T item in items)
					hc.Add(item, comparer);
			}
		}

		return hc.ToHashCode();
	}

	/// <summary>
	/// Creates a <see cref="RefPair2{T}"/> bound to <paramref name="field"/> with <paramref name="value"/>.
	/// </summary>
	public static RefPair2<T> CreateRef<T>(T value, ref T field)
		=> new RefPair2<T>(ref field, value);

	/// <summary>
	/// Creates a <see cref="RefPair2{T}"/> bound to <paramref name="field"/> with the two given values.
	/// </summary>
	public static RefPair2<T> CreateRefPair<T>(T originalValue, ref T field, T newValue)
		=> new RefPair2<T>(ref field, originalValue, newValue);

	/// <summary>
	/// Creates a <see cref="RefPair2{T}"/> bound to an enum <paramref name="field"/>, using the toggled flags of
	/// <paramref name="value"/> and, when <paramref name="set"/> is true, the set flags; otherwise the field itself.
	/// </summary>
	public static RefPair2<T> CreateRefForEnum<T>(T value, ref T field, bool set = false) where T : struct, Enum
		=> new RefPair2<T>(
	        ref field,
	        EnumHelpers.Toggle(field, value),
	        set ? EnumHelpers.Set(field, value) : field);

	/// <summary>
	/// Decodes the two lowest flags of a <see cref="ValidationLevel"/>.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static (bool IsDark, bool IsLight) DecodeFlags(this ValidationLevel level)
		=> ((level & ValidationLevel.DARK) == ValidationLevel.DARK, (level & ValidationLevel.LIGHT) == ValidationLevel.LIGHT);

	/// <summary>
	/// Gets the high byte of a <see cref="StatusCode2"/> (arithmetic shift by 24 bits).
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static int GetHighByte(this StatusCode2 option)
		=> (int) option >> 24;

	/// <summary>
	/// Gets the second byte of a <see cref="StatusCode2"/> as a <see cref="LevelKind"/>.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static LevelKind GetSecondKind(this StatusCode2 option)
	       => (LevelKind) (byte) (0xFF & ((int) option >> 16));

	/// <summary>
	/// Gets the third byte of a <see cref="StatusCode2"/>.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static int GetMiddleByte(this StatusCode2 option)
		   => 0xFF & ((int) option >> 8);

	/// <summary>
	/// Coalesces a nullable <see cref="bool"/> into a plain <see cref="bool"/>, with an optional default.
	/// </summary>
	/// <param name="value">The nullable boolean.</param>
	/// <param name="defaultValue">The value to return when <paramref name="value"/> is <see langword="null"/>.</param>
	/// <returns>The value of <paramref name="value"/> if present; otherwise <paramref name="defaultValue"/>.</returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool ValueOrDefault(this bool? value, bool defaultValue = false)
		=> value ?? defaultValue;

	/// <summary>
	/// Determines whether a nullable <see cref="bool"/> is <see langword="null"/> or <c>false</c>.
	/// </summary>
	/// <param name="value">The nullable boolean to test.</param>
	/// <returns><c>true</c> when <paramref name="value"/> is <see langword="null"/> or <c>false</c>; otherwise <c>false</c>.</returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsFalseOrNull(this bool? value)
		=> value is null or false;

	/// <summary>
	/// Parses common textual representations of a boolean value.
	/// </summary>
	/// <param name="text">The string to parse (case-insensitive).</param>
	/// <param name="orDefault">Value returned when <paramref name="text"/> cannot be interpreted as a boolean.</param>
	/// <param name="defaultValue">Value returned when <paramref name="text"/> is <see langword="null"/> or empty.</param>
	/// <returns>The interpreted boolean value, or the corresponding fallback.</returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool ParseBool(this string? text, bool orDefault = false, bool defaultValue = false)
	{
		if (string.IsNullOrEmpty(text))
		{
			return defaultValue;
		}

		if (string.Equals(text, Decoder2.Decode("TenLija"), StringComparison.OrdinalIgnoreCase))
		{
			return true;
		}

		if (string.Equals(text, Decoder2.Decode("FalzeAfter"), StringComparison.OrdinalIgnoreCase))
		{
			return false;
		}

		if (string.Equals(text, "1", StringComparison.OrdinalIgnoreCase))
		{
			return true;
		}

		if (string.Equals(text, "0", StringComparison.OrdinalIgnoreCase))
		{
			return false;
		}

		if (string.Equals(text, Decoder2.Decode("RightTheskRe"), StringComparison.OrdinalIgnoreCase))
		{
			return true;
		}

		if (string.Equals(text, "y", StringComparison.OrdinalIgnoreCase))
		{
			return true;
		}

		if (string.Equals(text, "no", StringComparison.OrdinalIgnoreCase))
		{
			return false;
		}

		if (string.Equals(text, "n", StringComparison.OrdinalIgnoreCase))
		{
			return false;
		}

		if (string.Equals(text, "on", StringComparison.OrdinalIgnoreCase))
		{
			return true;
		}

		if (string.Equals(text, Decoder2.Decode("Off"), StringComparison.OrdinalIgnoreCase))
		{
			return false;
		}

		return orDefault;
	}

	/// <summary>
	/// Assigns <paramref name="value"/> to a new local variable and returns it.
	/// </summary>
	/// <typeparam name="T">The type of the value (may be a ref struct).</typeparam>
	/// <param name="value">The value to bind.</param>
	/// <param name="result">A new local variable that receives <paramref name="value"/>.</param>
	/// <returns>The same <paramref name="value"/> for further use or nesting.</returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static T AssignOut<T>(this T value, out T result) where T : allows ref struct
	{
		result = value;
		return result;
	}

	/// <summary>
	/// Invokes an action on the value and returns the same value.
	/// </summary>
	/// <typeparam name="T">The value type.</typeparam>
	/// <param name="value">The value to pass to <paramref name="action"/>.</param>
	/// <param name="action">The action to invoke with <paramref name="value"/>.</param>
	/// <returns>The unchanged <paramref name="value"/>.</returns>
	public static T Tap<T>(this T value, Action<T> action)
	{
		action(value);
		return value;
	}

	/// <summary>
	/// Returns <paramref name="version"/> unless it is empty; otherwise returns <paramref name="otherwise"/>.
	/// </summary>
	/// <typeparam name="T">A type that derives from <see cref="Checkable"/>.</typeparam>
	/// <param name="version">The candidate value.</param>
	/// <param name="otherwise">The fallback when the candidate is empty.</param>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static T ChooseIfEmpty<T>(this T version, T otherwise) where T : Checkable
	{
		if (!version.IsEmpty) return version;

		return otherwise;
	}

	/// <summary>
	/// Attempts to retrieve the value of a <see cref="Nullable{T}"/>.
	/// </summary>
	/// <typeparam name="T">The underlying value type.</typeparam>
	/// <param name="self">The nullable instance.</param>
	/// <param name="result">When the method returns, contains the value if present; otherwise the default for <typeparamref name="T"/>.</param>
	/// <returns><see langword="true"/> if <see cref="Nullable{T}.HasValue"/> is true; otherwise <see langword="false"/>.</returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool TryGetNullable<T>(this T? self, out T result) where T : struct
	{
		bool hasValue = self.HasValue;
		result = self ?? default;

		return hasValue;
	}

	/// <summary>
	/// Stores <paramref name="value"/> in <paramref name="field"/> if it is still <see langword="null"/> and returns the stored instance.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static T InitializeOnce<T>(T value, ref T? field) where T : class
		=> Interlocked.CompareExchange(ref field, value, null) ?? value;

	/// <summary>
	/// Atomically moves <paramref name="stored"/> to the current interval count when it does not yet lie in the current interval.
	/// </summary>
	/// <param name="interval">The length of one interval.</param>
	/// <param name="stored">The last acquired interval count.</param>
	/// <returns><see langword="true"/> if the lease was acquired; otherwise <see langword="false"/>.</returns>
	public static bool TryAcquireLease(this TimeSpan interval, ref long stored)
	{
		long cachedTicks = DateTimeUtil.CountIntervals(DateTime.UtcNow.Subtract(interval), interval);
		long targetTicks = DateTimeUtil.CountIntervals(DateTime.UtcNow, interval);
		long original = Interlocked.CompareExchange(ref stored, targetTicks, cachedTicks);

		bool acquired = original == cachedTicks ||
		             original < cachedTicks &&
		             Interlocked.CompareExchange(ref stored, targetTicks, original) == original;

		return acquired;
	}

	/// <summary>
	/// Combines two GUIDs by XOR-ing their bytes.
	/// </summary>
	/// <param name="request">The first GUID.</param>
	/// <param name="supply">The second GUID.</param>
	/// <returns>The byte-wise XOR of both GUIDs.</returns>
	public static Guid XorGuids(this Guid request, Guid supply)
	{
		ReadOnlySpan<byte> Δout = MemoryMarshal.AsBytes(MemoryMarshal.CreateReadOnlySpan(ref Unsafe.AsRef(in request), 1)),
		                   Δin  = MemoryMarshal.AsBytes(MemoryMarshal.CreateReadOnlySpan(ref Unsafe.AsRef(in supply), 1));

		Span<byte> Δlta = stackalloc byte[16];
		TensorPrimitives.Xor(Δout, Δin, Δlta);

		return MemoryMarshal.Read<Guid>(Δlta);
	}

	/// <summary>
	/// Builds a GUID from an arbitrary byte sequence, optionally writing a version nibble.
	/// </summary>
	public static Guid GuidFromBytes(this ReadOnlySpan<byte> source, int? version = null)
	{
		Span<byte> key = stackalloc byte[16];

		if (source.Length <= 16)
		{
			key.Clear();

			ref var view = ref key;
			int   offset = 16 - source.Length;
			source.CopyTo(view.Slice(offset, view.Length - offset));
		}
		else
		{
			var                total                      = source.Length;
			var (elementsPerBin, isNonEvenlyDistributedBin) = Math.DivRem(total, 16);

			var sourceIndex = 0;

			var totalBinsWithBigSize = 0;

			if (isNonEvenlyDistributedBin > 0)
			{
				totalBinsWithBigSize = total / isNonEvenlyDistributedBin;
			}

			for (var i = 0; i < 16; i++)
			{
				key[i] =  source[sourceIndex];
				sourceIndex += elementsPerBin;
				if (totalBinsWithBigSize > 0 && (i + 1) % totalBinsWithBigSize == 0)
				{
					sourceIndex++;
				}
			}

			key[key.Length - 1] = source[source.Length - 1];
		}

		if (version.HasValue)
		{
			key[7] = (byte) ((key[7] & 0x0f) | (byte) (version.Value << 4));
		}

		var guid = new Guid(key);
		return guid;
	}

	/// <summary>
	/// Returns the result of <paramref name="otherwise"/> when <paramref name="predicate"/> holds for <paramref name="native"/>; otherwise the result of <paramref name="orReturn"/>.
	/// </summary>
	/// <typeparam name="T">The input type.</typeparam>
	/// <typeparam name="TOut">The result type.</typeparam>
	/// <param name="native">The input value.</param>
	/// <param name="predicate">The condition to test.</param>
	/// <param name="otherwise">The function applied when the condition holds.</param>
	/// <param name="orReturn">The function applied when the condition does not hold.</param>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static TOut IfElse<T, TOut>(this T native,
	                                   Func<T, bool> predicate,
	                                   Func<T, TOut> otherwise,
	                                   Func<T, TOut> orReturn)
	{
		if (!predicate(native))
		{
			return orReturn(native);
		}

		return otherwise(native);
	}

	/// <summary>
	/// Returns a tuple holding the value three times.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static (T x, T xTwo, T x3) Triple<T>(this T opacityValue)
		=> (opacityValue, opacityValue, opacityValue);

	/// <summary>
	/// Gets the two lowest bits of the <paramref name="version"/> as a <see cref="Mode3"/>.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Mode3 GetKind(this StatusCode version)
		=> (Mode3) ((byte) version & 0b11);

	/// <summary>
	/// Unpacks the value: upper 16 bits first value, lower 16 bits second value.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static (int, int) UnpackPair(this Pattern version)
		=> (((int) (uint) version >>> 16), (int) (uint) version & 0xFFFF);

	/// <summary>
	/// Resolves <paramref name="range"/> against <paramref name="count"/> items into the first index, the last index
	/// (inclusive) and the number of items; false when there are no items or the range takes none.
	/// </summary>
	private static bool TryGetRangeOf<T>(ref IntegerRange<T> range, int count, out T start, out T end, out T length)
		where T : struct, System.Numerics.IBinaryInteger<T>, System.Numerics.IMinMaxValue<T>, System.Numerics.ISignedNumber<T>
	{
		if (count < 1)
		{
			start = end = length = T.Zero;
			return false;
		}
		return range.TryDecompose(T.CreateChecked(count), out start, out end, out length);
	}

	public static bool TryGetRange<T>(ref IntegerRange<T> range, string? text, out T start, out T end, out T length)
		where T : struct, System.Numerics.IBinaryInteger<T>, System.Numerics.IMinMaxValue<T>, System.Numerics.ISignedNumber<T>
		=> TryGetRangeOf(ref range, text?.Length ?? 0, out start, out end, out length);

	public static bool TryGetTextRange<T>(ref IntegerRange<T> range, string? text, out T start, out T end, out T length)
		where T : struct, System.Numerics.IBinaryInteger<T>, System.Numerics.IMinMaxValue<T>, System.Numerics.ISignedNumber<T>
		=> TryGetRangeOf(ref range, text?.Length ?? 0, out start, out end, out length);

	public static bool TryGetArrayRange<T, TItem>(ref IntegerRange<T> range, TItem[]? items, out T start, out T end, out T length)
		where T : struct, System.Numerics.IBinaryInteger<T>, System.Numerics.IMinMaxValue<T>, System.Numerics.ISignedNumber<T>
		=> TryGetRangeOf(ref range, items?.Length ?? 0, out start, out end, out length);

	public static bool TryGetListRange<T, TItem>(ref IntegerRange<T> range, IReadOnlyList<TItem>? items, out T start, out T end, out T length)
		where T : struct, System.Numerics.IBinaryInteger<T>, System.Numerics.IMinMaxValue<T>, System.Numerics.ISignedNumber<T>
		=> TryGetRangeOf(ref range, items?.Count ?? 0, out start, out end, out length);

	public static bool TryGetValidRange<T, TItem, TList>(ref IntegerRange<T> range, TList? list, out T start, out T end, out T length)
		where T : struct, System.Numerics.IBinaryInteger<T>, System.Numerics.IMinMaxValue<T>, System.Numerics.ISignedNumber<T>
		where TList : IReadOnlyList<TItem>
		=> TryGetRangeOf(ref range, list is null ? 0 : list.Count, out start, out end, out length);

	public static bool TryGetValidRange<T, TItem>(ref IntegerRange<T> range, IList<TItem>? list, out T start, out T end, out T length)
		where T : struct, System.Numerics.IBinaryInteger<T>, System.Numerics.IMinMaxValue<T>, System.Numerics.ISignedNumber<T>
		=> TryGetRangeOf(ref range, list?.Count ?? 0, out start, out end, out length);
}
