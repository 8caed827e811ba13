/// <summary>
/// Returns an AutoRefreshCommand for hosts whose IsActive is true, otherwise the shared
/// NullCommand.
/// </summary>
public static class CommandFactory
{
    public static IChangeRaiser CreateAdapter(IAsyncCommandHost _this)
        => ((IFlagState)_this).IsActive ? new AutoRefreshCommand(_this) : NullCommand.Instance;
}
