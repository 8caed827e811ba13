using System.Numerics;
using System;
using System.Globalization;

#nullable enable


/// <summary>
/// Clamping, comparison and digit helpers over the generic number types.
/// </summary>
public static class MathHelper {
	/// <summary>Powers of ten that fit an <see langword="int"/>: Pow10[n] is 10^n.</summary>
	public static readonly int[] Pow10 = [1, 10, 100, 1000, 10000, 100000, 1000000, 10000000, 100000000, 1000000000];

	/// <summary>The luma weights of ITU-R BT.601 as usually written (Y' = 0.299 R + 0.587 G + 0.114 B).</summary>
	public static class Luma {
		public static readonly Vector3 Weights = new(0.299f, 0.587f, 0.114f);
	}

	public static T Clamp<T>(T value, T min, T max) where T : INumber<T> => value < min ? min : value > max ? max : value;

	public static T Constrain<T>(T value, T min, T max) where T : INumber<T> => Clamp(value, min, max);

	public static T ClampToRange<T>(T value, T min, T max) where T : INumber<T> => Clamp(value, min, max);

	public static T lis<T>(T value, T min, T max) where T : INumber<T> => Clamp(value, min, max);

	/// <summary>The value, raised to <paramref name="min"/> when below it.</summary>
	public static T AtLeast<T>(T value, T min) where T : INumber<T> => value < min ? min : value;

	/// <summary>The value, lowered to <paramref name="max"/> when above it.</summary>
	public static T Limit<T>(T value, T max) where T : INumber<T> => value > max ? max : value;

	public static T Min<T>(params T[] values) where T : INumber<T> {
		var result = values[0];
		for (var i = 1; i < values.Length; i++) if (values[i] < result) result = values[i];
		return result;
	}

	public static T Max<T>(params T[] values) where T : INumber<T> {
		var result = values[0];
		for (var i = 1; i < values.Length; i++) if (values[i] > result) result = values[i];
		return result;
	}

	/// <summary>
	/// Converts <paramref name="value"/> to <typeparamref name="TTo"/>, saturating at its limits; a target without
	/// fractions gets the value rounded to the nearest whole number (halves away from zero) for
	/// <see cref="StepState.Nearest"/>, and truncated otherwise.
	/// </summary>
	public static TTo ConvertRounded<TFrom, TTo>(TFrom value, StepState rounding) where TFrom : IFloatingPoint<TFrom> where TTo : INumber<TTo> {
		var wholeOnly = TTo.IsZero(TTo.CreateTruncating(TFrom.CreateChecked(0.5)));
		return TTo.CreateSaturating(wholeOnly && rounding == StepState.Nearest ? TFrom.Round(value, MidpointRounding.AwayFromZero) : value);
	}

	/// <summary>The middle one of three values.</summary>
	public static T Median<T>(T a, T b, T c) where T : INumber<T> => T.Max(T.Min(a, b), T.Min(T.Max(a, b), c));

	/// <summary>Wraps a fraction of a turn into [0, 1), e.g. 1.25 → 0.25 and -0.25 → 0.75.</summary>
	public static float Wrap(float value) {
		var result = value - MathF.Floor(value);
		return result >= 1f ? 0f : result;
	}

	public static bool AreClose<T>(T left, T right, T epsilon) where T : INumber<T> => T.Abs(left - right) <= epsilon;

	public static bool ApproximatelyEqual<T>(T left, T right, T epsilon) where T : INumber<T> => AreClose(left, right, epsilon);

	public static bool ApproximatelyEquals<T>(T left, T right, T epsilon) where T : INumber<T> => AreClose(left, right, epsilon);

	/// <summary>The value of a digit character in bases up to 36, or -1 when it is no digit.</summary>
	public static int DigitValue(char c) => c switch {
		>= '0' and <= '9' => c - '0',
		>= 'a' and <= 'z' => c - 'a' + 10,
		>= 'A' and <= 'Z' => c - 'A' + 10,
		_ => -1,
	};

	/// <summary>How many digits <paramref name="value"/> has in base <paramref name="radix"/> (0 has one).</summary>
	public static int CountDigits(int value, int radix) {
		var count = 1;
		for (var rest = Math.Abs((long)value) / radix; rest > 0; rest /= radix) count++;
		return count;
	}

	/// <summary>Adds up the digits again and again until the sum is at most <paramref name="max"/> (with 9 and base 10: the digital root).</summary>
	public static int ReduceDigits(int value, uint max, int radix) {
		var current = (uint)Math.Abs((long)value);
		while (current > max) {
			uint sum = 0;
			for (; current > 0; current /= (uint)radix) sum += current % (uint)radix;
			current = sum;
		}
		return (int)current;
	}

	public static int ParseInt32(ReadOnlySpan<char> text, int fallback, int radix, bool throwOnError)
		=> TryParseDigits(text, radix, out var value) && value is >= int.MinValue and <= int.MaxValue ? (int)value
			: throwOnError ? throw new FormatException() : fallback;

	public static long ParseInt64(ReadOnlySpan<char> text, long fallback, int radix, bool throwOnError)
		=> TryParseDigits(text, radix, out var value) ? value : throwOnError ? throw new FormatException() : fallback;

	private static bool TryParseDigits(ReadOnlySpan<char> text, int radix, out long value) {
		value = 0;
		text = text.Trim();
		var negative = text.Length > 0 && text[0] == '-';
		if (negative || text.Length > 0 && text[0] == '+') text = text[1..];
		if (text.IsEmpty) return false;
		foreach (var c in text) {
			var digit = DigitValue(c);
			if (digit < 0 || digit >= radix) return false;
			try { value = checked(value * radix + digit); }
			catch (OverflowException) { return false; }
		}
		if (negative) value = -value;
		return true;
	}
    /// <summary>Whether two numbers differ by at most <paramref name="epsilon"/>.</summary>
    public static bool AreClose(double left, double right, double epsilon) => Math.Abs(left - right) <= epsilon;

    public static bool ApproximatelyEquals(float a, float b, float tolerance) => MathF.Abs(a - b) <= tolerance;

    public static bool ApproximatelyEqual(float a, float b, float tolerance) => ApproximatelyEquals(a, b, tolerance);
}
