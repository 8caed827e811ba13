// Marker of the objects that carry the licence state (settings roots, hosts, reporters, gates).
public interface ILicenseHost
{
}
