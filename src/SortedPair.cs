/*
 * Holds two values of T in ascending order: the constructor compares its arguments and stores the
 * smaller as Min and the other as Max, so every instance it builds keeps Min no greater than Max.
 * Explicit interface members present the pair as an interval, with Min as the start and Max as the
 * end. Comparison, equality, union, overlap, split and formatting are passed on to static helpers
 * on IIntervalOps<T> and IIntervalFactory. The pair also converts to and from value tuples,
 * Tuple<T, T> and spans, and acts as a fixed two-element read-only list and tuple.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text.Json.Serialization;
using static System.HashCode;

/// <summary>Represents a pair of values that is always stored in ascending order.</summary>
/// <typeparam name="T">Type of the values.</typeparam>
[JsonConverter(typeof(JsonConverterFactoryImpl))]
public struct SortedPair<T> :
	IIntervalFactory<SortedPair<T>, T>, IReadOnlyList<T>
	where T : struct, IEquatable<T>, IComparable<T>
{
	/// <summary>
	/// Create a new pair, assigning the smaller of <paramref name="first"/> and <paramref name="second"/> to <see cref="Min"/> and the other to <see cref="Max"/>.
	/// </summary>
	/// <param name="first">1st item</param>
	/// <param name="second">2nd item</param>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public SortedPair(T first, T second)
	{
		// Ordering here is what puts the pair in canonical form; for example (5, 2) gives a
		// positive CompareTo, so Min becomes 2 and Max becomes 5. When the two values compare
		// equal the else branch runs, which gives the same pair either way.
		if (first.CompareTo(second) < 0)
		{
			Min = first;
			Max = second;
		}
		else
		{
			Min = second;
			Max = first;
		}
	}
	
#region Static Fields

	/// <summary>
	/// Built once for each closed T from two default values, so it is a single-value pair; Default2
	/// and the IDefaultProvider member both return this same value.
	/// </summary>
	private static readonly SortedPair<T> DefaultInstance = new(default!, default!);

#endregion Static Fields

#region Properties

#region Primary Properties

	[JsonPropertyName("")]
	public T Min { get; init; }
	T IItemPair<SortedPair<T>, T, T>.SerializableItem1 => Min;

	[JsonPropertyName("")]
	public T Max { get; init; }
	T IItemPair<SortedPair<T>, T, T>.SerializableItem2 => Max;

#endregion Primary Properties

#endregion Properties

#region Explicit Member Methods

	[SpecialName]
	public static SortedPair<T> Default2() => DefaultInstance;

	static SortedPair<T> IDefaultProvider<SortedPair<T>>.Default => Default2();

	T IHasStart<T>.Start => Min;

	T IEnd<T>.End => Max;

	/// <summary>
	/// In the Checkable view a pair counts as empty exactly when Min equals Max, so Uniform results
	/// and DefaultInstance report empty.
	/// </summary>
	bool Checkable.IsEmpty => IsSingleValue;

	/// <summary>
	/// Goes through the constructor, so a start greater than the end is swapped rather than
	/// rejected; Create3(9, 4) yields Min 4, Max 9.
	/// </summary>
	static SortedPair<T> IIntervalFactory<SortedPair<T>, T>.Create3(T start, T end) => new(start, end);

	static (T, T) IFactory2<(T, T), SortedPair<T>>.Create(SortedPair<T> pair) => ToValueTuple(pair);

	/// <summary>
	/// Each operator calls the matching public static method, which in turn calls
	/// IIntervalOps&lt;T&gt;, so the two forms give the same result.
	/// </summary>
	public static bool operator ==(SortedPair<T> left, SortedPair<T> right) => IsEqual(left, right);

	public static bool operator !=(SortedPair<T> left, SortedPair<T> right) => IsNotEqual(left, right);

	public static bool operator <(SortedPair<T> left, SortedPair<T> right) => IsLessThan(left, right);

	public static bool operator >(SortedPair<T> left, SortedPair<T> right) => IsGreaterThan(left, right);

	public static bool operator <=(SortedPair<T> left, SortedPair<T> right) => IsLessThanOrEqual(left, right);

	public static bool operator >=(SortedPair<T> left, SortedPair<T> right) => IsGreaterThanOrEqual(left, right);

	/// <summary>
	/// Create6 and the IItemPair Create below both reorder their arguments through the constructor,
	/// like Create3.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static SortedPair<T> Create6(T first, T second) => new(first, second);
	
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	static SortedPair<T> IItemPair<SortedPair<T>, T, T>.Create(T first, T second) => new(first, second);
	/// <inheritdoc />
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public int CompareTo(SortedPair<T> other) => IIntervalOps<T>.IntervalCompare(this, other);
	/// <inheritdoc />
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public bool Equals(SortedPair<T> other) => IIntervalOps<T>.IntervalEquals(this, other);

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsEqual(SortedPair<T> left, SortedPair<T> right) => IIntervalOps<T>.IntervalEquals(left, right);
	
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsNotEqual(SortedPair<T> left, SortedPair<T> right) => !IIntervalOps<T>.IntervalEquals(left, right);
	
    /// <inheritdoc />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object? obj)
		=> obj is SortedPair<T> pair && IIntervalOps<T>.IntervalEquals(this, pair) || obj is IInterval<T> interval && IIntervalOps<T>.IntervalEquals(this, interval);

	/// <inheritdoc />
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public override int GetHashCode() => Combine(Min, Max);

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsLessThan(SortedPair<T> left, SortedPair<T> right) => IIntervalOps<T>.EndsBefore(left, right);
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsGreaterThan(SortedPair<T> left, SortedPair<T> right) => IIntervalOps<T>.StartsAfter(left, right);
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsLessThanOrEqual(SortedPair<T> left, SortedPair<T> right) => IIntervalOps<T>.Encloses(left, right);
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsGreaterThanOrEqual(SortedPair<T> left, SortedPair<T> right) => IIntervalOps<T>.Overlaps(left, right);
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static SortedPair<T> Union(SortedPair<T> left, SortedPair<T> right) => IIntervalFactory<SortedPair<T>, T>.Union(left, right);
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static MaybeValue<SortedPair<T>> Overlap(SortedPair<T> left, SortedPair<T> right) => IIntervalFactory<SortedPair<T>, T>.Overlap(left, right);
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static (SortedPair<T>, SortedPair<T>) Split(SortedPair<T> left, SortedPair<T> right)
		=> IIntervalFactory<SortedPair<T>, T>.Split(left, right);
	/// <inheritdoc />
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public override string ToString() => IIntervalOps<T>.FormatPair(this, null, Decoder2.Decode(""), false, "[", "]");
	/// <inheritdoc />
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public string ToString(string format, IFormatProvider formatProvider) => IIntervalOps<T>.FormatValues(Min, Max, format, null, Decoder2.Decode(""), formatProvider, false, "[", "]");
	/// <summary>
	/// Uses IEquatable&lt;T&gt;.Equals rather than CompareTo, so it relies on T's equality agreeing
	/// with its ordering.
	/// </summary>
	public bool IsSingleValue
	{
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		get => Min.Equals(Max);
	}

#endregion Explicit Member Methods

	/// <summary>
	/// Compares the whole pair with one point through IsPointAt, unlike
	/// Equals(SortedPair&lt;T&gt;), which compares two intervals.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public bool Equals(T value) => IIntervalOps<T>.IsPointAt(this, value);
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public int CompareTo(T value) => IIntervalOps<T>.CompareToValue(this, value);
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsEqualToValue(SortedPair<T> pair, T value) => IIntervalOps<T>.IsPointAt(pair, value);
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsBelowValue(SortedPair<T> pair, T value) => IIntervalOps<T>.IsNotPointAt(pair, value);
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsAboveValue(SortedPair<T> pair, T value) => IIntervalOps<T>.StartsAbove(pair, value);
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsNotAboveValue(SortedPair<T> pair, T value) => IIntervalOps<T>.EndsBelow(pair, value);
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsNotBelowValue(SortedPair<T> pair, T value) => IIntervalOps<T>.IsAbove(pair, value);
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsNotEqualToValue(SortedPair<T> pair, T value) => IIntervalOps<T>.IsBelow(pair, value);

	/// <summary>
	/// Returns the values in stored order, so FromValueTuple(ToValueTuple(p)) rebuilds p, and
	/// FromValueTuple accepts its items in either order.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static (T, T) ToValueTuple(SortedPair<T> pair) => (pair.Min, pair.Max);
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static SortedPair<T> FromValueTuple((T, T) tuple) => new(tuple.Item1, tuple.Item2);
	/// <summary>
	/// Both ends get the same value, so IsSingleValue is true for the result.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static SortedPair<T> Uniform(T value) => new(value, value);
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Tuple<T, T> ToTuple(SortedPair<T> pair) => new(pair.Min, pair.Max);
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static SortedPair<T> FromTuple(Tuple<T, T> tuple) => new(tuple.Item1, tuple.Item2);
	/// <summary>
	/// Only the first two elements are read and any others are ignored; for example {9, 4, 1} gives
	/// Min 4 and Max 9. A span shorter than two returns false and leaves result as default.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool TryFromSpan(ReadOnlySpan<T> source, out SortedPair<T> result)
	{
		result = default;
		if (source.Length < 2) return false;
		result = new(source[0], source[1]);
		return true;
	}
	/// <summary>
	/// Writes Min and then Max into the first two slots. A destination shorter than two is left
	/// untouched, with written set to 0.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public bool TryCopyTo(Span<T> destination, out int written)
	{
		written = 0;
		if (destination.Length < 2) return false;
		destination[0] = Min;
		destination[1] = Max;
		written = 2;
		return true;
	}
	/// <summary>
	/// The count is fixed at two even when Min equals Max, so a single-value pair still yields its
	/// value twice.
	/// </summary>
	int IReadOnlyCollection<T>.Count => 2;

	/// <summary>
	/// Each call creates a new PairSequence from the current Min and Max, so separate enumerations
	/// do not share position.
	/// </summary>
	IEnumerator<T> IEnumerable<T>.GetEnumerator() => new PairSequence<T>(Min, Max);

	IEnumerator IEnumerable.GetEnumerator() => new PairSequence<T>(Min, Max);


	/// <summary>
	/// Any index other than 0 or 1, negatives included, throws IndexOutOfRangeException.
	/// </summary>
	T IReadOnlyList<T>.this[int index] => index switch
	{
		0 => Min,
		1 => Max,
		_ => throw new IndexOutOfRangeException(Decoder2.Decode(""))
	};

	int ITuple.Length => 2;

	/// <summary>
	/// Unlike the IReadOnlyList indexer, an index out of range returns null here instead of
	/// throwing, and Min and Max come back boxed as object.
	/// </summary>
	object? ITuple.this[int index] => index switch
	{
		0 => Min,
		1 => Max,
		_ => default
	};
}
