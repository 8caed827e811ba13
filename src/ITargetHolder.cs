/// <summary>
/// Defaults Scheduler to HostServices.Default, which creates the shared registry on first use.
/// </summary>
public interface ITargetHolder
{
    public HostServices Scheduler => HostServices.Default;
}
