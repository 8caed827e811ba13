using Xunit;

public class LicenceTests
{
    [Fact]
    public void LinkUrlIsBuiltWithItsParameters()
    {
        Assert.Equal("http://localhost/buy?plan=pro&src=app", QueryStrings.MergeQueryString("http://localhost/buy", StringSegment.FromString("plan=pro&src=app"), []));
        Assert.Equal("http://localhost/buy?plan=pro&src=app#top", QueryStrings.MergeQueryString("http://localhost/buy?plan=pro#top", StringSegment.FromString("plan=base&src=app"), []));
        Assert.Equal("http://localhost/buy?q=1", QueryStrings.AppendQuery("http://localhost/buy", "q=1"));
    }

// The app root (src/ApplicationRoot.cs) and the files on it build once the host (AppHost2, AppStartupBase,
// AppLogger) and ClientSession do; until then these tests are compiled out. Define LICENCE_ROOT to run them.
#if LICENCE_ROOT
    sealed class Root : ServiceApplicationBase
    {
        public readonly System.Threading.Tasks.TaskCompletionSource<bool> Ended = new();

        public Root() : base(new ClientRequest(default)) { }

        public override ConnectionProfile GetContext() => ConnectionProfile.ProfileTable;

        protected override void OnSessionEnded(Progress progress, TimeSpan duration) => Ended.TrySetResult(true);
    }

    [Fact]
    public void WithNoLicenceAFeatureOfAHigherEditionIsRefused()
    {
        _ = new Root();
        bool denied = false;
        Assert.False(FeatureRef<bool>.ToValue(TaskRunner.RunAsync(ConnectionProfile.ProfileTable.ScreenPicking, default, default, () => denied = true)));
        Assert.True(denied);
        Assert.True(ConnectionProfile.ProfileTable.ScreenPicking[Stage4.Pro].Value);
        Assert.Equal(1, TaskRunner.ResolveValue<int>(ConnectionProfile.ProfileTable.PresetCount));
    }

    [Fact]
    public void TheSessionCountdownEndsTheSession()
    {
        var root = new Root();
        using var timer = new SessionTimer(1);
        Assert.True(root.Ended.Task.Wait(5000));
        Assert.True(timer.Remaining <= TimeSpan.Zero);
    }
#endif
}
