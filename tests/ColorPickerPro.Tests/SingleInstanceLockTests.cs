using Xunit;

public class SingleInstanceLockTests
{
    private static bool AcquireElsewhere(string name)
    {
        bool owned = false;
        var thread = new Thread(() => { using var other = SingleInstanceLock.Acquire(name); owned = other.Owned; });
        thread.Start();
        thread.Join();
        return owned;
    }

    [Fact]
    public void SecondInstanceIsRefusedUntilTheFirstReleases()
    {
        string name = "ColorPickerProTest" + Guid.NewGuid().ToString("N");
        var first = SingleInstanceLock.Acquire(name);
        Assert.True(first.Owned);
        Assert.False(AcquireElsewhere(name));
        first.Dispose();
        Assert.True(AcquireElsewhere(name));
    }
}
