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

    [Fact]
    public void AMalformedOrTamperedTokenIsRejected()
    {
        Assert.False(SignedToken.TryParse("zz", null, out _));
        Assert.False(SignedToken.TryParse(new string('g', System.Runtime.CompilerServices.Unsafe.SizeOf<SignedToken>() * 2), null, out _));
        var token = new SignedToken(Stage4.Pro, default, 1);
        Assert.True(SignedToken.TryParse(Convert.ToHexString(token.Bytes), null, out var read));
        Assert.Equal(Stage4.Pro, read.Kind);
        Assert.False(read.VerifySignature(new byte[256]));
        Assert.False(read.VerifySignature(default));
        Assert.False(new SignedToken((Stage4)200, default).IsValid);
    }

    [Fact]
    public void AChangelogIsParsedAndRendered()
    {
        string text = "2026.01.02 v1.2\n===============\n+ Zoom\n~ Crash on start\n\n2025.12.01 v1.1\n===============\n+ First\n";
        var releases = ChangelogFormatter.ParseChangelog(text);
        Assert.Equal(2, releases.Count);
        Assert.Equal(new Version(1, 2), releases[0].Version);
        Assert.Equal(["Zoom"], releases[0].Added);
        Assert.Equal(["Crash on start"], releases[0].Fixed);
        string rendered = releases.RenderReleases();
        Assert.True(rendered.IndexOf("Zoom") < rendered.IndexOf("First"));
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
