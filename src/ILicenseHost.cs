/// <summary>
/// Marker interface.
/// </summary>
public interface ILicenseHost
{
}
