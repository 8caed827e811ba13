using Xunit;

public class UnitsTests
{
    [Fact]
    public void FontSizesOfDeviceUnitsConvertToDots()
    {
        Assert.Equal(12f, new Quantity(12, CodeKind2.Pixel).ToPixels());
        Assert.Equal(18.0, Quantity.ConvertUnits<double, int, float>(12, CodeKind2.ScaledPixel, CodeKind2.Pixel, default, RefPair<float?>.Create(144f)));
        Assert.Equal(12.0, Quantity.ConvertUnits<double, int, float>(18, CodeKind2.Pixel, CodeKind2.ScaledPixel, default, RefPair<float?>.Create(144f)));
    }

    [Fact]
    public void QuantitiesCompareAcrossUnitsOfOneKindOnly()
    {
        Assert.True(Quantity.LessThan(new Quantity(1, CodeKind2.Pixel), new Quantity(2, CodeKind2.ScaledPixel)));
        Assert.True(Quantity.Equal(new Quantity(3, CodeKind2.None), new Quantity(3, CodeKind2.Number)));
        Assert.False(Quantity.LessThan(new Quantity(1, CodeKind2.Number), new Quantity(2, CodeKind2.Pixel)));
        Assert.Throws<NotSupportedException>(() => new Quantity(1, CodeKind2.Code64).ToPixels());
        Assert.Single(new HashSet<Quantity> { new(0, CodeKind2.Pixel), new(0, CodeKind2.Point) });
    }
}
