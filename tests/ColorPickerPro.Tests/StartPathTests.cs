using Xunit;

public class StartPathTests
{
    [Fact]
    public void PointsConvertToDotsAtTheDpiOfTheAxis()
    {
        Assert.Equal(16.5, Quantity.ConvertUnits<double, int, float>(8.25, CodeKind2.Point, CodeKind2.Pixel, default, RefPair<float?>.Create(144f)));
        Assert.Equal(8.25, Quantity.ConvertUnits<double, int, float>(16.5, CodeKind2.Pixel, CodeKind2.Point, default, RefPair<float?>.Create(144f)));
    }
}
