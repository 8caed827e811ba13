/// <summary>
/// Thin app-layer wrappers: HostContextWrapper passes a hosted command input and that input's own
/// host to its base, while AppEvent and AppEventArgs forward an AppEventKind, an optional value and
/// state to their bases.
/// </summary>
public class HostContextWrapper : HostedCommandInput
{
	public HostContextWrapper(HostedCommandInput input)
		: base(input, input.Host)
	{
	}
}

public partial interface IAppContext
{
	public AppSettings5 LoadedSettings => SettingsSource;
}

public class AppEvent<T> : GenericEventArgsBase<AppEventKind, T>
{
	public AppEvent(AppEventKind kind, T value, object state = null)
		: base(kind, value, state)
	{
	}
}

public class AppEventArgs : EventArgsBase<AppEventKind>
{
	public AppEventArgs(AppEventKind kind, object state = null)
		: base(kind, state)
	{
	}
}
