/// <summary>
/// Marker interface.
/// </summary>
public interface IFootered
{
}
