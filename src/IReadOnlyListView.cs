/// <summary>Marker of a list view.</summary>
public interface IReadOnlyListView<T>
{
}
