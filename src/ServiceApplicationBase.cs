public abstract partial class ServiceApplicationBase : WindowHostBase
{
	private static ServiceApplicationBase instance;

	private SettingsStore settingsStore;

	private LicenseInfoProvider licenseInfoProvider;

	/// <summary>
	/// Without a startup argument, the base gets the most recently constructed AppStartupBase; the
	/// new instance also replaces the static instance.
	/// </summary>
	protected ServiceApplicationBase(ClientRequest request, AppStartupBase startup = null)
		: base(request, startup ?? AppStartupBase.Current4)
	{
		instance = this;
	}

	/// <summary>
	/// The settings store and license info provider are each created lazily on first call and then
	/// reused.
	/// </summary>
	public override SettingsStore GetSettingsStore()
	{
		return settingsStore ?? (settingsStore = new SettingsStore());
	}

	public override LicenseInfoProvider GetRouteTable()
	{
		return licenseInfoProvider ?? (licenseInfoProvider = new LicenseInfoProvider());
	}

	protected internal override TaggedValue2<object> RequestFeature(FeatureRef<bool> feature, Priority4 priority, CardData card = default(CardData))
	{
		// A feature whose value is already true needs no prompt and gives a None outcome;
		// otherwise the request passes to the entry overload.
		if (feature.Value)
		{
			return TaggedValue2<object>.FromKind(DialogOutcome.None);
		}
		return RequestFeature((ValueEntryBase)feature.Source, priority, card);
	}

	protected internal override TaggedValue2<object> RequestFeature(ValueEntryBase entry, Priority4 priority, CardData card = default(CardData))
	{
		// Only Normal and High priority requests show the product dialog through the startup
		// host's notice dialogs; any other priority gives None.
		if (priority != Priority4.Normal && priority != Priority4.High)
		{
			return TaggedValue2<object>.FromKind(DialogOutcome.None);
		}
		return AppContextInfo.AppHost.Theme.ShowForProduct(entry, null, card);
	}

	protected override TaggedValue2<object> ShowOptions(CardData card)
	{
		return AppContextInfo.AppHost.Theme.ShowWithOptions(card, null);
	}
}
