using System.Numerics;

/// <summary>Numeric helpers (only the members the controls use).</summary>
public static class MathHelper
{
    public static T Clamp<T>(T value, T min, T max) where T : INumber<T> => value < min ? min : value > max ? max : value;

    /// <summary>Clamps a decimal (used by <see cref="NumericUpDownHelper"/>).</summary>
    public static decimal lis(decimal value, decimal min, decimal max) => Clamp(value, min, max);

    public static T Min<T>(T a, T b) where T : INumber<T> => a < b ? a : b;

    public static T Max<T>(T a, T b) where T : INumber<T> => a > b ? a : b;

    /// <summary>The value, or <paramref name="minimum"/> when it is smaller.</summary>
    public static T AtLeast<T>(T value, T minimum) where T : INumber<T> => value < minimum ? minimum : value;
}
