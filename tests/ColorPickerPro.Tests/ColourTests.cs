using System.Globalization;
using System.Numerics;
using Xunit;

public class ColourTests
{
    static readonly RgbColor Orange = new(0xFF8000FFu);
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    static void Near(float expected, float actual, float tolerance = 1f / 255f) => Assert.InRange(actual, expected - tolerance, expected + tolerance);

    [Fact]
    public void KnownColoursGoToHslHsvLabAndBack()
    {
        foreach (var colour in new[] { Orange, RgbColor.White })
        {
            var hsl = HslColor.FromRgbColor(colour);
            var fromHsv = HsvColor.FromVector(colour).Hwb;
            var fromLab = LabColor.FromVector(colour).Xyz;
            foreach (var back in new[] { hsl.Rgb, fromHsv, fromLab })
            {
                Near(colour.RedChannel, back.RedChannel); Near(colour.GreenChannel, back.GreenChannel); Near(colour.BlueChannel, back.BlueChannel);
            }
        }
        var orange = HslColor.FromRgbColor(Orange);
        Near(30f / 360f, orange.Hue); Near(1f, orange.Saturation); Near(0.5f, orange.Lightness);
        Near(1f, HslColor.FromRgbColor(RgbColor.White).Lightness);
        Near(0.6705f, LabColor.FromVector(Orange).Lightness, 0.001f);
    }

    [Fact]
    public void KnownColoursGoToEveryModelAndBack()
    {
        var hsl = HslColor.FromRgbColor(Orange);
        Near(30f / 360f, hsl.Hue); Near(1f, hsl.Saturation); Near(0.5f, hsl.Lightness);
        var hsv = HsvColor.FromVector(Orange);
        Near(1f, hsv.Saturation); Near(1f, hsv.Value);
        Near(0.6705f, LabColor.FromVector(Orange).Lightness, 0.001f);

        foreach (var colour in new[] { Orange, RgbColor.White, new RgbColor(0x336699FFu), RgbColor.Black })
            foreach (var model in Enum.GetValues<Stage2>().Distinct())
            {
                ColorConversions.SplitComponents(colour, model, out var a, out var b, out var c);
                Assert.False(float.IsNaN(a + b + c), model.ToString());
                var back = ColorConversions.ToColorValue(model, new Vector3(a, b, c));
                Near(colour.RedChannel, back.RedChannel); Near(colour.GreenChannel, back.GreenChannel); Near(colour.BlueChannel, back.BlueChannel);
            }

        // An xyY colour made from RGB converts back to it.
        var xyy = XyyColor.ConvertFrom(new RgbaColor(Orange));
        Near(0.5f, XyyColor.ConvertToRgba(xyy).G);
        Assert.InRange(XyyColor.ConvertTo(xyy).G, 127, 129);

        // Each hue model's White converts to white.
        var lab = PolarLabColor.White.Components;
        PolarLabColor.ToRgb(lab.X, lab.Y, lab.Z, out var r, out var g, out var bl);
        Near(1f, r, 0.01f); Near(1f, g, 0.01f); Near(1f, bl, 0.01f);
        var luv = PolarLuvColor.ToColor(PolarLuvColor.White);
        Assert.True(Math.Min(luv.R, Math.Min(luv.G, luv.B)) >= 254);
        var hsvWhite = HsvColor.ToRgba(HsvColor.White);
        Near(1f, hsvWhite.G); Near(1f, hsvWhite.B);
        var hsi = HsiColor.White.ComponentsRef;
        HsiColor.ToRgbBytes(hsi.X, hsi.Y, hsi.Z, out var hr, out var hg, out var hb);
        Assert.Equal(((byte)255, (byte)255, (byte)255), (hr, hg, hb));
    }

    [Fact]
    public void AdjustmentsAndHarmoniesOfAKnownColour()
    {
        // Orange's hue is 30 degrees; the split complement adds 150, giving cyan.
        var split = ColorConversions.SplitComplementHue(Orange, Direction.Forward);
        Near(0f, split.RedChannel); Near(1f, split.GreenChannel); Near(1f, split.BlueChannel);
        var grey = ColorConversions.CreateGray(Orange, SlotKind.Weighted);
        Near((1f + 128f / 255f) / 3f, grey.RedChannel);
        Assert.Equal(grey.RedChannel, grey.BlueChannel);
        Near(0.5f, HsvColor.FromVector(ColorConversions.Desaturate(Orange, 0.5f)).Saturation);
    }

    [Fact]
    public void AnUnknownColourSpaceIsRefused()
        => Assert.Throws<ArgumentOutOfRangeException>(() => ColorConversions.CreateColorSpace((Stage2)99));

    [Fact]
    public void ColoursAreFormattedAndParsedBack()
    {
        Assert.Equal("FF8000", Orange.ToString(ColorFormat2.HexByte, Inv));
        Assert.Equal("255, 128, 0", Orange.ToString(ColorFormat2.DecimalList, Inv));
        Assert.True(RgbColor.TryParse("#FF8000", Inv, out var hex));
        Assert.Equal(Orange, hex);
        // A colour's converter turns it into text, not into itself.
        Assert.False(System.ComponentModel.TypeDescriptor.GetConverter(Orange).CanConvertTo(typeof(RgbColor)));
        Assert.True(RgbColor.TryParse("1, 0.5019608, 0", Inv, out var list));
        Near(Orange.GreenChannel, list.GreenChannel);
        Assert.True(RgbaColor.TryParseString("#FF800080", Inv, out var rgba));
        Near(128f / 255f, rgba.A);
        Assert.True(HslColor.TryParse("0.5, 1, 0.5", Inv, out var hsl));
        Near(1f, hsl.Rgb.GreenChannel); Near(0f, hsl.Rgb.RedChannel);
        // A channel format's own suffix goes after the value.
        Assert.Equal("127%", new ColorFormat2(Channel2.Byte, "D", null, PermissionFlags.IncludePrefix | PermissionFlags.IncludeSuffix, "%").Format(0.5f, null, Inv));
    }

    [Fact]
    public void BadTextAndOutOfRangeValuesAreRefused()
    {
        Assert.False(RgbColor.TryParse("not a colour", Inv, out _));
        Assert.False(RgbColor.TryParse("1, 0.5", Inv, out _));
        Assert.False(HslColor.TryParse("0.5, x, 0.5", Inv, out _));
        Assert.False(RgbaColor.TryParseString("12", Inv, out _));
        Assert.Throws<ArgumentOutOfRangeException>(() => PackedFormat.GetChannelLayout((FeatureFlags)0x4_0000));
    }
}
