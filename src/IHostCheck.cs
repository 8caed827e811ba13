/// <summary>
/// Marks a host that the licence checks run against.
/// </summary>
public interface IHostCheck
{
}
