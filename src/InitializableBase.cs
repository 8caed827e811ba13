/// <summary>
/// Base for services that fall back to the logger's service registry, add themselves to it on
/// registration, and run their initialization once.
/// </summary>
public abstract class InitializableBase : SettingsRoot, ILicenseHost, IServiceComponent, IRegistrable, IInitializable {
	private readonly HostServices? registry;
	private bool initialized;

	protected InitializableBase (HostServices? registry = null, bool construct = true) {
		this.registry = registry ?? AppLogger.Current.Services;
		if (construct) OnConstructed ();
	}

	public HostServices? Registry => registry;

	protected virtual void OnConstructed () { }

	void IRegistrable.OnConstructed () => OnConstructed ();

	protected virtual void OnRegister () {
		Registry?.Add (this);
	}

	void IRegistrable.OnRegister () => OnRegister ();

	public virtual bool IsInitialized => initialized;

	protected virtual void OnInitialize () { }

	void IInitializable.Initialize () {
		if (initialized) return;
		OnInitialize ();
		// Set only after OnInitialize returns, so if it throws, the next Initialize call runs it
		// again.
		initialized = true;
	}
}
