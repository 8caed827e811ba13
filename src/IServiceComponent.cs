/// <summary>Marker of a component of the services.</summary>
public interface IServiceComponent
{
}
