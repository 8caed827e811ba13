using System;
using System.Globalization;
using System.Numerics;

/// <summary>Numeric helpers used by the colour models and the drawing code.</summary>
public static class MathHelper
{
    /// <summary>Rec. 601 luma weights of red, green and blue.</summary>
    public static class Luma
    {
        public static readonly Vector3 Weights = new Vector3(0.299f, 0.587f, 0.114f);
    }

    /// <summary>Wraps a fraction of a turn into 0 (inclusive) to 1 (exclusive).</summary>
    public static float Wrap(float value) => value - MathF.Floor(value);

    public static T Clamp<T>(T value, T min, T max) where T : INumber<T> => T.Min(T.Max(value, min), max);

    public static T Constrain<T>(T value, T min, T max) where T : INumber<T> => Clamp(value, min, max);

    public static T Max<T>(T a, T b) where T : INumber<T> => T.Max(a, b);

    public static T Max<T>(T a, T b, T c) where T : INumber<T> => T.Max(T.Max(a, b), c);

    public static T Median<T>(T a, T b, T c) where T : INumber<T> => T.Max(T.Min(a, b), T.Min(T.Max(a, b), c));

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
}
