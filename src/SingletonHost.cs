/// <summary>
/// Console session base whose constructor stores each new instance as the static Instance. It also
/// exposes the shared host's Verbose state flag as a static switch.
/// </summary>
public abstract class SingletonHost : ConsoleSession {
	/// <summary>获取单一父实例。此字段是最后创建的实例。</summary>
	public static SingletonHost Instance => instance;

	private static SingletonHost instance;

	protected SingletonHost ()
		: base () { instance = this; }

	public static bool IsVerbose {
		get => EnumHelpers.HasFlag<HostFlags> (AppHost2.Current3.StateFlags, HostFlags.Verbose);
		set {

			if (value) AppHost2.Current3.StateFlags |= HostFlags.Verbose;
			else AppHost2.Current3.StateFlags &= ~HostFlags.Verbose;
		}
	}
}
