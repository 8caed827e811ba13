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
        string text = "2026.01.02 v1.2\n===============\n+ Zoom\n  by wheel\n~ Crash on start\n\n2025.12.01 v1.1\n===============\n+ First\n";
        var releases = ChangelogFormatter.ParseChangelog(text);
        Assert.Equal(2, releases.Count);
        Assert.Equal(new Version(1, 2), releases[0].Version);
        Assert.Equal(["Zoom" + Environment.NewLine + "by wheel"], releases[0].Added);
        Assert.Equal(["Crash on start"], releases[0].Fixed);
        string rendered = releases.RenderReleases();
        Assert.True(rendered.IndexOf("Zoom") < rendered.IndexOf("First"));
        Assert.Equal(releases.Select(r => r.Version), ChangelogFormatter.ParseChangelog(rendered)!.Select(r => r.Version));
    }

    // A host whose settings name the licence service's address (one per process), an app root without windows, and
    // the session the resolvers use (the program's ApplicationBase.Initialize makes it).
    sealed class ServiceHost() : AppHost2([], new AppSettings3 { IsActive = false });

    static readonly ServiceHost Host = new();

    static ClientSession Session(string address)
    {
        ((AppSettings3)Host.Options).ServiceAddress = address;
        _ = new SessionRoot();
        return new ClientSession(null, new RegionContext(), Host);
    }

    internal sealed class SessionRoot : ApplicationBase
    {
        public readonly TaskCompletionSource<bool> Ended = new();
        public SessionRoot() : base(new ClientRequest(default)) { }
        protected override void OnSessionEnded(Progress progress, TimeSpan duration) => Ended.TrySetResult(true);
        public override ConnectionProfile GetContext() => null!;
        public override AsyncOperation GetSettingsStore() => null!;
        public override LicenseInfoProvider GetRouteTable() => new();
        protected override CachedLicenseCheck CreateContext() => new DialogCommandHandler(ContextDefaults.Dialog);
        protected override RegionContext CollectScreenInfo() => new();
        protected override TaggedValue2<object> RequestFeature(FeatureRef<bool> feature, Priority4 priority, CardData card = default) => default;
        protected override TaggedValue2<object> RequestFeature(ValueEntryBase entry, Priority4 priority, CardData card = default) => default;
        protected override TaggedValue2<object> ShowOptions(CardData card) => default;
    }

    sealed class Checks : ResolverBase
    {
        public override ConnectionState TryResolve(out Subscription request) => throw new NotSupportedException();
        public static ConnectionState Open(string text, ClientSession session) { TryOpen(text, session, out _, out ConnectionState kind); return kind; }
        public static ConnectionState Expiry(Stamp record, long start) => EvaluateExpiry(record, start);
        public static ConnectionState Days(long days, long start) => AddDaysExpiry(days, start);
    }

    [Fact]
    public void AMalformedOrWrongKeyIsRefusedWithItsReason()
    {
        var session = Session("http://127.0.0.1:1/");
        Assert.Equal(ConnectionState.Empty, Checks.Open(" ", session));
        Assert.Equal(ConnectionState.Invalid, Checks.Open("ABC-DEF", session));
        Assert.Equal(ConnectionState.Invalid, Checks.Open(new string('A', 30), session));
    }

    [Fact]
    public void AnExpiredPeriodOrDateIsRefused()
    {
        long start = DateTime.UtcNow.AddDays(-40).Ticks;
        Assert.Equal(ConnectionState.PeriodExpired, Checks.Days(30, 0));
        Assert.Equal(ConnectionState.PeriodExpired, Checks.Expiry(new Stamp(Priority5.Days, 30), start));
        Assert.Equal(ConnectionState.Expired, Checks.Expiry(new Stamp(Priority5.Date, DateTime.UtcNow.AddDays(-1).Ticks), start));
    }

    // A listener on this machine that plays the service: it answers each request in turn and keeps what it got.
    internal static string Serve(List<(string Path, string Body)> requests, params string[] answers)
    {
        var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var listener = new System.Net.HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        _ = Task.Run(() =>
        {
            foreach (string answer in answers)
            {
                var context = listener.GetContext();
                requests.Add((context.Request.Url!.AbsolutePath, new StreamReader(context.Request.InputStream).ReadToEnd()));
                byte[] body = System.Text.Encoding.UTF8.GetBytes(answer);
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(body);
                context.Response.Close();
            }
            listener.Close();
        });
        return $"http://127.0.0.1:{port}/";
    }

    [Fact]
    public void WhenTheServiceRefusesOrItsConsentIsNotSignedTheActivationFails()
    {
        string token = Convert.ToHexString(new SignedToken(Stage4.Pro, default, 1).Bytes);
        var requests = new List<(string Path, string Body)>();
        string address = Serve(requests, @"{""kind"":0,""text"":""refused""}", $@"{{""kind"":1,""token"":""{token}"",""signature"":""{Convert.ToBase64String(new byte[256])}""}}");

        Session(address);
        var resolver = new DialogCommandHandler(ContextDefaults.Dialog);
        var key = new TicketCode("", "KEY", default, Stage4.Pro, 1, 0);

        LoadResult? refused = resolver.ResolveAsync(key).GetAwaiter().GetResult();
        Assert.False(refused!.IsSuccess);
        Assert.False(refused.CanRetry);
        Assert.Equal("refused", refused.Message);
        Assert.False(resolver.ResolveAsync(key).GetAwaiter().GetResult()!.IsSuccess);
        Assert.Equal(["/activation", "/activation"], requests.Select(r => r.Path));
    }

    [Fact]
    public void AnUnhandledErrorIsReportedToTheServiceBeforeTheProgramEnds()
    {
        var requests = new List<(string Path, string Body)>();
        Session(Serve(requests, "{}"));
        var reporter = new SessionRoot().GetRouteTable();

        Assert.True(reporter.ShouldInclude(new ErrorInfo2(new InvalidOperationException("colour plane lost")), null, null));
        Assert.Equal("/bugreport", Assert.Single(requests).Path);
        Assert.Contains("colour plane lost", requests[0].Body);
    }

    [Fact]
    public void APageLinkOpensWithoutTheSessionTokenThatCannotBeWritten()
    {
        Session("http://127.0.0.1:1/");
        string url = LinkLauncher.BuildRequestUrl(default, NotificationKind.Purchase, page: "editions");
        Assert.StartsWith("/Purchase/", url);
        Assert.DoesNotContain("Token", url);
    }

    [Fact]
    public void WithNoLicenceAFeatureOfAHigherEditionIsRefused()
    {
        _ = new SessionRoot();
        bool denied = false;
        Assert.False(FeatureRef<bool>.ToValue(TaskRunner.RunAsync(ConnectionProfile.ProfileTable.ScreenPicking, default, default, () => denied = true)));
        Assert.True(denied);
        Assert.True(ConnectionProfile.ProfileTable.ScreenPicking[Stage4.Pro].Value);
        Assert.Equal(1, TaskRunner.ResolveValue<int>(ConnectionProfile.ProfileTable.PresetCount));
    }

    [Fact]
    public void TheSessionCountdownEndsTheSession()
    {
        var root = new SessionRoot();
        using var timer = new SessionTimer(1);
        Assert.True(root.Ended.Task.Wait(5000));
        Assert.True(timer.Remaining <= TimeSpan.Zero);
    }
}

// The program's host up to its configuration is process-wide (AppHost2.Current3), so these tests run alone.
[Collection(nameof(HostServicesTests))]
public class ServiceAddressTests
{
    sealed class Stop : Exception;

    // The host started with the given command line (its start stops once the configuration is read), installed in the
    // given folder, with the program's settings (AppHost3.Factory).
    sealed class InstalledHost(string[] args, string folder) : AppHost2(args, new AppSettings3 { IsActive = false })
    {
        public override DirectoryEntry BaseDirectory => new(FilePath.FromString(folder), true);
        public override SettingsContainer Factory => AppSettings5.LoadAll<ParserOptions, ReaderOptions, DefaultSettings, ColorPickerPro.PlainControl>(true, null, null, null, null);
        public void Start() { try { RunApplication(); } catch (Stop) { } }
        protected override void OnCommandExecuting() => throw new Stop();
    }

    [Fact]
    public void AnAddressOnTheCommandLineReachesTheOptionsTheRequestsRead()
    {
        string folder = Directory.CreateTempSubdirectory("cpp-installed-").FullName;
        new InstalledHost(["--ServiceAddress", "http://127.0.0.1:1/"], folder).Start();
        Assert.Equal("http://127.0.0.1:1/", ((AppSettings3)AppHost2.Current3.Options).ServiceAddress);
        Assert.Equal(new Uri("http://127.0.0.1:1/"), new ResolveRequest(default, null, null).ServiceAddress);
        Directory.Delete(folder);
    }

    [Fact]
    public void TheUpdateCheckWaitsAWeekFromTheInstallThenTakesANewerVersion()
    {
        var requests = new List<(string Path, string Body)>();
        string folder = Directory.CreateTempSubdirectory("cpp-installed-").FullName;
        ((AppSettings3)new InstalledHost([], folder).Options).ServiceAddress = LicenceTests.Serve(requests, @"{""Status"":6,""Version"":""99.0""}");
        _ = new LicenceTests.SessionRoot();
        _ = new ClientSession(null, new RegionContext());

        Assert.Same(Manifest.GetInstance(), new ReloadNotifier().RunAsync().GetAwaiter().GetResult());
        Assert.Empty(requests);
        Directory.SetCreationTimeUtc(folder, DateTime.UtcNow.AddDays(-8));
        Manifest manifest = new ReloadNotifier().RunAsync().GetAwaiter().GetResult();
        Assert.Single(requests);
        Assert.True(manifest.IsSupported);
        Assert.Equal(new Version(99, 0), manifest.Version);
        Directory.Delete(folder);
    }
}
