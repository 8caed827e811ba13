// The rest of the app root (src/CliApplication.cs holds its start, licence pipeline and shutdown): the product and
// licence members that WindowHostBase, ServiceApplicationBase and MainWindow build on, reached from AppStartupBase as
// HostApp.
using System.ComponentModel;

public abstract partial class ApplicationBase
{
    private RegionContext runContext;

    public static ApplicationBase Current => instance;

    public static ApplicationBase Profiler { get; protected set; }

    public static ISynchronizeInvoke SharedContext => AppHost2.CurrentContext;

    protected ApplicationBase Services => this;

    public UiDispatcher UiDispatcher => UiDispatcher.Instance;

    public ComponentId Environment => Settings.Context;

    public ResultCode3 ActiveLocale => ActiveScope;

    public ClientSession Session => ClientSession.Instance;

    public BuildInfo Catalog { get; protected set; } = new ProductCatalog();

    /// <summary>The catalogue entry of the session's edition.</summary>
    public LicenseState CommandItem => Catalog.ResultsByKey[state?.ProtocolKind ?? Stage4.None];

    public LicenseState License => CommandItem;

    public string DialogTitle => Catalog.PackageName;

    public string FormattedHeader => DisplayText;

    public string ModeLabel => BuildInfo2.Edition;

    public string DetailText => state?.Description;

    public bool IsModeTwo => state?.ProtocolKind == Stage4.Alternate;

    public virtual string Banner => Settings.Endpoint;

    public virtual DisplayItem Product => new DisplayItem(Banner, Banner, null, null);

    private ClientConfiguration RunInfo => AppStartupBase.Current4?.Factory;

    public abstract ConnectionProfile GetContext();

    public abstract AsyncOperation GetSettingsStore();

    public abstract LicenseInfoProvider GetRouteTable();

    protected abstract CachedLicenseCheck CreateContext();

    protected abstract RegionContext CollectScreenInfo();

    private void EvaluateState()
    {
        isAccepted = Pipeline?.Accepts(State.Reason, false);
    }

    protected virtual bool CanExecute(StateChangedEventArgs args) => true;

    protected virtual void OnAfterExecute(DataEnvelope envelope)
    {
    }

    public TaggedValue2<object> DispatchRaw(ValueEntryBase entry, Priority4 priority, CardData card = default) =>
        RequestFeature(entry, priority, card);

    public TaggedValue2<object> DispatchBool(FeatureRef<bool> feature, Priority4 priority, CardData card = default) =>
        RequestFeature(feature, priority, card);
}
