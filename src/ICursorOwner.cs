/// <summary>Marker of a list view.</summary>
public interface ICursorOwner<T>
{
}
