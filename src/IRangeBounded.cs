/// <summary>Marker of a list view.</summary>
public interface IRangeBounded<T>
{
}
