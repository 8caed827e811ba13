// Marker on hosts, settings roots, error reporters, gates and loaders.
public interface ILicenseHost
{
}
