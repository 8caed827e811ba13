// The app root of the program's version: the product and licence object that WindowHostBase, ServiceApplicationBase
// and MainWindow build on, reached from AppStartupBase as HostApp. Its members are those its callers use; the other
// version's CliApplication has the same method set and is its template.
using System.CommandLine;
using System.ComponentModel;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public abstract partial class ApplicationBase
{
    private static ApplicationBase current;

    private readonly ClientRequest request;
    private readonly AppHost2 host;
    private ClientSession session;
    private GateBase gate;

    public static ApplicationBase Current => current;

    public static ApplicationBase Instance => current;

    public static ApplicationBase Profiler { get; protected set; }

    public static ISynchronizeInvoke SharedContext => AppHost2.CurrentContext;

    protected ApplicationBase(ClientRequest request, AppHost2 host = null)
    {
        current = this;
        this.request = request;
        this.host = host ?? AppHost2.Current3;
        Catalog = new ProductCatalog();
    }

    public ApplicationHost Host => host as ApplicationHost;

    protected ApplicationBase Services => this;

    public UiDispatcher UiDispatcher => UiDispatcher.Instance;

    public ComponentId Environment => request.Context;

    public ResultCode3 ActiveLocale => Environment.Category;

    public ClientSession Session => session;

    public BuildInfo Catalog { get; protected set; }

    /// <summary>The catalogue entry of the session's edition.</summary>
    public LicenseState License => Catalog.ResultsByKey[session?.ProtocolKind ?? Stage4.None];

    public string DialogTitle => Catalog.yke;

    public string FormattedHeader => LinkLauncher.BuildLocation(this, PermissionFlags2.Protocol);

    public string ModeLabel => BuildInfo2.Edition;

    public string DetailText => session?.Description;

    public bool IsModeTwo => session?.ProtocolKind == Stage4.Alternate;

    public virtual string Banner => request.Endpoint;

    public virtual DisplayItem Product => new DisplayItem(Banner, Banner, null, null);

    public abstract ConnectionProfile GetContext();

    public abstract AsyncOperation GetSettingsStore();

    public abstract LicenseInfoProvider GetRouteTable();

    protected abstract CachedLicenseCheck CreateContext();

    protected abstract RegionContext CollectScreenInfo();

    protected virtual GateBase CreateGate() => new WindowsVersionGate();

    public virtual void HideInternalOptions(RootCommand command)
    {
    }

    public virtual void RegisterProperties<TOption>(Dictionary<string, (PropertyInfo Property, TOption Option)> options)
    {
    }

    public virtual void ConfigureLogging(ILoggingBuilder builder)
    {
    }

    public virtual void ConfigureLogFilters(ILoggingBuilder builder)
    {
    }

    public virtual void ConfigureServices(HostBuilderContext context, IServiceCollection services)
    {
    }

    public StartPhase Initialize(CommandInput input)
    {
        using var trace = BeginTrace(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);
        session = new ClientSession(AppStartupBase.Current4?.Factory, CollectScreenInfo(), host, new SessionTimer(0));
        gate = CreateGate();
        gate.IsValid();
        return StartPhase.Windowed;
    }

    public virtual bool ShouldInvoke(ActionInvoker invoker) => true;

    public virtual StartPhase OnFinalize(StepResult result, StartPhase phase) => phase;

    public virtual void RunValidatedStartup()
    {
        using var trace = BeginTrace(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);
        if (!gate.IsReady())
        {
            host.RequestExit(default, default);
        }
    }

    public virtual void OnShutdown(Options flags, CancelEventArgs e = null)
    {
        session?.Limits?.Dispose();
    }

    protected internal virtual void OnBeforeStart(Progress progress)
    {
    }

    protected internal virtual void OnSessionEnded(Progress progress, TimeSpan duration)
    {
        host?.RequestExit(default, default);
    }

    protected virtual bool CanExecute(StateChangedEventArgs args) => true;

    protected virtual void OnAfterExecute(DataEnvelope envelope)
    {
    }

    public TaggedValue2<object> DispatchRaw(ValueEntryBase entry, Priority4 priority, CardData card = default) =>
        RequestFeature(entry, priority, card);

    public TaggedValue2<object> DispatchBool(FeatureRef<bool> feature, Priority4 priority, CardData card = default) =>
        RequestFeature(feature, priority, card);

    protected internal abstract TaggedValue2<object> RequestFeature(FeatureRef<bool> feature, Priority4 priority, CardData card = default);

    protected internal abstract TaggedValue2<object> RequestFeature(ValueEntryBase entry, Priority4 priority, CardData card = default);

    protected abstract TaggedValue2<object> ShowOptions(CardData card);

    public static RefCursor BeginTrace(string category = null, string member = null, string prefix = null, string details = null,
        bool enabled = true, ConsoleColor? background = default, ConsoleColor? foreground = default) =>
        AppLogger.EnterLogScope(category, member, prefix, details, enabled, background, foreground);
}
