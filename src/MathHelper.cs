using System;
using System.Numerics;
using System.Globalization;

/// <summary>Numeric helpers.</summary>
public static class MathHelper
{
    /// <summary>The powers of ten that fit an <see cref="int"/>, by exponent.</summary>
    public static readonly int[] Pow10 = [1, 10, 100, 1000, 10000, 100000, 1000000, 10000000, 100000000, 1000000000];

    /// <summary>Whether two numbers differ by at most <paramref name="epsilon"/>.</summary>
    public static bool AreClose(double left, double right, double epsilon) => Math.Abs(left - right) <= epsilon;

    /// <summary>The smaller of two numbers.</summary>
    public static T Min<T>(T left, T right) where T : System.Numerics.INumber<T> => T.Min(left, right);

    /// <summary>Counts the digits of <paramref name="value"/> written in base <paramref name="radix"/> (zero has one digit).</summary>
    public static int CountDigits(long value, int radix)
    {
        ulong rest = value < 0 ? (ulong)-value : (ulong)value;
        int count = 1;
        while (rest >= (ulong)radix)
        {
            rest /= (ulong)radix;
            count++;
        }
        return count;
    }
    /// <summary>Rec. 601 luma weights of red, green and blue.</summary>
    public static class Luma
    {
        public static readonly Vector3 Weights = new Vector3(0.299f, 0.587f, 0.114f);
    }

    /// <summary>Wraps a fraction of a turn into 0 (inclusive) to 1 (exclusive).</summary>
    public static float Wrap(float value) => value - MathF.Floor(value);

    public static bool ApproximatelyEquals(float a, float b, float tolerance) => MathF.Abs(a - b) <= tolerance;

    public static bool ApproximatelyEqual(float a, float b, float tolerance) => ApproximatelyEquals(a, b, tolerance);

    /// <summary>Parses a whole number in the given radix; gives <paramref name="fallback"/> when the text is not one.</summary>
    public static long ParseInt64(string value, long fallback, int radix, bool allowHexPrefix)
    {
        if (string.IsNullOrWhiteSpace(value)) return fallback;
        try
        {
            if (radix == 10)
                return long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number) ? number : fallback;
            if (allowHexPrefix && radix == 16 && value.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                value = value.Substring(2);
            return Convert.ToInt64(value, radix);
        }
        catch (FormatException)
        {
            return fallback;
        }
        catch (OverflowException)
        {
            return fallback;
        }
    }
    /// <summary>The value of a digit character in bases up to 36, or -1 when it is no digit.</summary>
	public static int DigitValue(char c) => c switch {
		>= '0' and <= '9' => c - '0',
		>= 'a' and <= 'z' => c - 'a' + 10,
		>= 'A' and <= 'Z' => c - 'A' + 10,
		_ => -1,
	};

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
}
