using System;
using System.Numerics;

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
}
