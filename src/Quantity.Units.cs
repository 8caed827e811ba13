using System;
using System.Numerics;

public partial struct Quantity
{
    /// <summary>
    /// Converts a value of the given unit into dots (device pixels). Plain numbers and pixels are dots already;
    /// a scaled pixel is a pixel at 96 dpi, scaled to the dpi of the axis; a point is 1/72 inch.
    /// </summary>
    public static T0 ConvertToBase<T0, T1, T2>(T0 num, CodeKind2 from, RefPair<T1?> dpmu, RefPair<T2?> dpi = default, Axis axis = default, RefPair<T1?> dpmuY = default, RefPair<T2?> dpiY = default)
        where T0 : struct, IFloatingPoint<T0>
        where T1 : struct, INumber<T1>
        where T2 : struct, IFloatingPoint<T2>
        => from switch
        {
            CodeKind2.None or CodeKind2.Number or CodeKind2.Pixel => num,
            CodeKind2.ScaledPixel => num * DotsPerInch<T0, T2>(axis == Axis.Vertical ? dpiY : dpi) / T0.CreateChecked(96),
            CodeKind2.Point => num * DotsPerInch<T0, T2>(axis == Axis.Vertical ? dpiY : dpi) / T0.CreateChecked(72),
            _ => throw new NotSupportedException(from.ToString()),
        };

    /// <summary>
    /// Converts a value in dots (device pixels) into the given unit; the reverse of <see cref="ConvertToBase"/>.
    /// </summary>
    public static T0 ConvertFromBase<T0, T1, T2>(T0 dots, CodeKind2 to, RefPair<T1?> dpmu, RefPair<T2?> dpi = default, Axis axis = default, RefPair<T1?> dpmuY = default, RefPair<T2?> dpiY = default)
        where T0 : struct, IFloatingPoint<T0>
        where T1 : struct, INumber<T1>
        where T2 : struct, IFloatingPoint<T2>
        => to switch
        {
            CodeKind2.None or CodeKind2.Number or CodeKind2.Pixel => dots,
            CodeKind2.ScaledPixel => dots * T0.CreateChecked(96) / DotsPerInch<T0, T2>(axis == Axis.Vertical ? dpiY : dpi),
            CodeKind2.Point => dots * T0.CreateChecked(72) / DotsPerInch<T0, T2>(axis == Axis.Vertical ? dpiY : dpi),
            _ => throw new NotSupportedException(to.ToString()),
        };

    private static T0 DotsPerInch<T0, T2>(RefPair<T2?> dpi)
        where T0 : struct, IFloatingPoint<T0>
        where T2 : struct, IFloatingPoint<T2>
        => dpi.First is T2 value && value > T2.Zero ? T0.CreateChecked(value) : T0.CreateChecked(96);
}
