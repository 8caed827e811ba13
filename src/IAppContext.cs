/// <summary>
/// The running application as its windows see it: its invoker and its loaded settings.
/// </summary>
public partial interface IAppContext
{
	IAsyncInvoker Invoker { get; }

	AppSettings5 SettingsSource { get; }
}
