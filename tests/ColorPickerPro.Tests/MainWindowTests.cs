using Xunit;

// The main window's rules that need no window: the cursor nudge step and the average of a sampled pixel box.
public class MainWindowTests
{
    [Fact]
    public void NudgeMovesOnlyForAStep()
    {
        // MagnifierForm.ProcessKeyPreview moves the cursor when the step is not IsTupleForm, and a key that is
        // no arrow gives None.
        Assert.True(GenericPoint<int>.None().IsTupleForm);
        Assert.False(new GenericPoint<int>(0, -1).IsTupleForm);
    }

    [Fact]
    public void SampleBoxAveragesEachChannel()
    {
        // COLORREFs are 0x00BBGGRR: a 3x3 box of eight black pixels and one of (90, 180, 27).
        var box = new uint[9];
        box[4] = 0x001BB45Au;
        var mean = RgbColor.AverageOfColorRefs(box);
        Assert.Equal((byte)10, mean.RedByte);
        Assert.Equal((byte)20, mean.GreenByte);
        Assert.Equal((byte)3, mean.BlueByte);
    }
}
