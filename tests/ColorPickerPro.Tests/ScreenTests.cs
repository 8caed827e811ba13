using System.Linq;
using Xunit;

public class ScreenTests
{
    [Fact]
    public void ModelListOffersEachModelOfTheEditionFlagsOnce()
    {
        // FlagChoiceList: the set bits of the flags name the models (bit n → model n), each shown as one item.
        Stage2[] models = EnumHelpers.SplitFlags(Capabilities.Bit1 | Capabilities.Bit3 | Capabilities.Bit7).Select(item => (Stage2)item.Ordinal).ToArray();
        Assert.Equal(new[] { Stage2.Rgb, Stage2.Hsv, Stage2.Lab }, models);
        var source = new EnumSource<Stage2>(new KeyedItemFactory<Stage2>(FormattedTextAttribute.PartKind.Suffix, FormattedTextAttribute.PartKind.Key | FormattedTextAttribute.PartKind.Suffix, null), models);
        Assert.Equal(models, source.Enumerate().Select(item => item.Value3).ToArray());
    }
}
