/// <summary>
/// The colour model of a <see cref="ColorSet"/>. The value is the bit index that the upper half of a
/// <see cref="FeatureFlags"/> channel value sets (see <see cref="PackedFormat.GetComponentMasks"/>);
/// the other spellings name the same models.
/// </summary>
public enum Stage2
{
    Rgb = 0,
    Rgb2 = 1,
    Hsv = 2,
    Hsl = 3,
    Hsi = 4,
    Hwb = 5,
    Lab = 6,
    PolarLab = 7,
    Luv = 8,
    PolarLuv = 9,
    ColorLab = 10,
    Coordinates = 11,
    ScaledCoordinates = 12,
    Yiq = 13,
    Yuv = 14,
    Xyy = 15,
    Conversions2 = 16,

    Unknown = Rgb,
    LinearRgb = Rgb2,
    Xyz = Conversions2,
    YCbCr = Coordinates,
    YDbDr = ScaledCoordinates,
    RGB = Rgb2, HSV = Hsv, HSL = Hsl, HSI = Hsi, HWB = Hwb, LAB = Lab, LCH = PolarLab, LUV = Luv, LCHuv = PolarLuv,
    LAB2 = ColorLab, YIQ = Yiq, YUV = Yuv, XYY = Xyy, XYZ = Conversions2,

    Luminance_5 = Rgb, Luminance_6 = Rgb2,
    Chromacity_0 = Hsv, Chromacity_1 = Hsl, Chromacity_2 = Hsi, Chromacity_3 = Hwb,
    Chromacity_4 = Lab, Chromacity_5 = PolarLab, Chromacity_8 = Luv, Chromacity_9 = PolarLuv,
    Chromacity_10 = ColorLab, Chromacity_11 = Coordinates, Chromacity_12 = ScaledCoordinates,
    Chromacity_13 = Yiq, Chromacity_14 = Yuv, Chromacity_15 = Xyy, Chromacity_16 = Conversions2,

}
