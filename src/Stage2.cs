/// <summary>
/// The colour model of a <see cref="ColorSet"/>. The value is the bit index that the upper half of a
/// <see cref="FeatureFlags"/> channel value sets (see <see cref="PackedFormat.GetComponentMasks"/>);
/// the other spellings name the same models.
/// </summary>
public enum Stage2
{
    [FormattedText("")]
    Rgb = 0,
    [FormattedText("")]
    Rgb2 = 1,
    [FormattedText("")]
    Hsv = 2,
    [FormattedText("")]
    Hsl = 3,
    [FormattedText("")]
    Hsi = 4,
    [FormattedText("")]
    Hwb = 5,
    [FormattedText("")]
    Lab = 6,
    [FormattedText("")]
    PolarLab = 7,
    [FormattedText("")]
    Luv = 8,
    [FormattedText("")]
    PolarLuv = 9,
    [FormattedText("")]
    ColorLab = 10,
    [FormattedText("")]
    Coordinates = 11,
    [FormattedText("")]
    ScaledCoordinates = 12,
    [FormattedText("")]
    Yiq = 13,
    [FormattedText("")]
    Yuv = 14,
    [FormattedText("")]
    Xyy = 15,
    [FormattedText("")]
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
