/// <summary>Marker of a resolvable service that is disposed with its host.</summary>
public interface IDisposableResolver
{
}
