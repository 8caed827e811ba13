// Marker on file entries (AppPath).
public interface IMarked
{
}
