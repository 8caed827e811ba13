/*
 * Converts numbers to and from an int base quantity for a CodeKind2 unit, using Quantity and
 * MathHelper. It also classifies CodeKind2 values by numeric range and offers Try conversions that
 * return the value unchanged and report whether the unit belongs to a group.
 */
using System.Numerics;
using System.Runtime.CompilerServices;

public static class NumericConversion
{
    /// <summary>
    /// Passes the bounds, axis and limits on to Quantity.ConvertToBase, then rounds the result to
    /// int with MathHelper.ConvertRounded, using Nearest unless told otherwise.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int ToInt<T>(T value, CodeKind2 kind, StepState rounding = StepState.Nearest, RefPair<int?> intBounds = default, RefPair<float?> floatBounds = default, Axis axis = default, RefPair<int?> intLimits = default, RefPair<float?> floatLimits = default)
        where T : struct, IFloatingPointIeee754<T>
    {
        return MathHelper.ConvertRounded<T, int>(Quantity.ConvertToBase<T, int, float>(value, kind, intBounds, floatBounds, axis, intLimits, floatLimits), rounding);
    }

    /// <summary>
    /// Goes the other way through double: the base int is converted first and then rounded to T.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static T ToNumber<T>(int value, CodeKind2 kind, StepState rounding = StepState.Nearest, RefPair<int?> intBounds = default, RefPair<float?> floatBounds = default, Axis axis = default, RefPair<int?> intLimits = default, RefPair<float?> floatLimits = default)
        where T : struct, INumber<T>
    {
        return MathHelper.ConvertRounded<double, T>(Quantity.ConvertFromBase<double, int, float>(value, kind, intBounds, floatBounds, axis, intLimits, floatLimits), rounding);
    }

    /// <summary>
    /// These tests split the enum's numeric value at 32, 64, 160 and 192. IsHighRange covers both
    /// IsMidRange and IsUpperRange, so 170 satisfies IsHighRange and IsMidRange, and 200 satisfies
    /// IsHighRange and IsUpperRange.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsLowControl(CodeKind2 kind) => (int)kind < 32;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsDigitRange(CodeKind2 kind) => (int)kind >= 32 && (int)kind < 64;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsLetterRange(CodeKind2 kind) => (int)kind >= 64 && (int)kind < 160;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsHighRange(CodeKind2 kind) => (int)kind >= 160;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsMidRange(CodeKind2 kind) => (int)kind >= 160 && (int)kind < 192;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsUpperRange(CodeKind2 kind) => (int)kind >= 192;

    /// <summary>Converts a value of an absolute unit (a plain number) into the common absolute measure.</summary>
    public static bool TryToAbsolute<T>(T value, CodeKind2 unit, out T result) where T : INumber<T>
    {
        // result is always the input; only the return value says whether the unit counts as
        // absolute.
        result = value;
        return unit == CodeKind2.None || unit == CodeKind2.Number;
    }

    /// <summary>Converts a value of a relative unit into the common relative measure; no relative unit has a known ratio.</summary>
    public static bool TryToRelative<T>(T value, CodeKind2 unit, out T result) where T : INumber<T>
    {
        // Every unit returns false, with result left equal to value.
        result = value;
        return false;
    }

    /// <summary>Converts a value of a device unit into the device's dots (pixels and scaled pixels are dots).</summary>
    public static bool TryToDevice<T>(T value, CodeKind2 unit, out T result) where T : INumber<T>
    {
        // As above, result is the unchanged input and only the return value depends on the unit.
        result = value;
        return unit == CodeKind2.Pixel || unit == CodeKind2.ScaledPixel;
    }
}
