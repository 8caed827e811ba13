using Xunit;

public class HelpersTests
{
    [Fact]
    public void FirstMismatchGivesTheDifferingIndexOrTheLengthMismatch()
    {
        int[] left = [1, 2, 3], same = [1, 2, 3], other = [1, 5, 3], shorter = [1, 2];
        var comparer = EqualityComparer<int>.Default;

        Assert.True(CompareHelper.FindFirstMismatch(comparer, ref left[0], 3, ref same[0], 3).IsNonPositiveKind);
        var item = CompareHelper.FindFirstMismatch(comparer, ref left[0], 3, ref other[0], 3);
        Assert.Equal((StepState2.ItemMismatch, 1), (item.Kind, item.Column));
        Assert.Equal(StepState2.LengthMismatch, CompareHelper.FindFirstMismatch(comparer, ref left[0], 3, ref shorter[0], 2).Kind);
    }

    [Fact]
    public void ValueEntryCountsItsUsesAndKnowsWhenItIsTouched()
    {
        var entry = new ValueEntry<int>();
        Assert.True(((Checkable)entry).IsEmpty);

        entry.Set(7, toucheed: true);
        entry.IsSet = true;
        Assert.Equal((7, 2), (entry.Value, entry.Count));
        Assert.False(entry.IsPermanent);
        Assert.False(entry.IsRemovable);

        entry.IsSet = false;
        Assert.True(((Checkable)entry).IsEmpty);
        Assert.True(entry.IsRemovable);
    }

    [Fact]
    public void ExceptionProviderPrefersTheFactoryThenTheTypeThenTheInstance()
    {
        Assert.IsType<TimeoutException>(ExceptionProvider.GetException(new ExceptionProvider(() => new TimeoutException())));
        Assert.IsType<FormatException>(ExceptionProvider.GetException(ExceptionProvider.FromType(typeof(FormatException))));
        Assert.Null(ExceptionProvider.GetException(ExceptionProvider.FromMessage("no instance")));
    }
}
