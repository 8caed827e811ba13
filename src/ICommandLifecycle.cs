/// <summary>
/// Marker interface.
/// </summary>
public interface ICommandLifecycle
{
}
