/// <summary>Marker of a component that runs work asynchronously.</summary>
public interface IBaseAsync
{
}
