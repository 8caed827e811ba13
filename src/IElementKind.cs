/// <summary>Marker of an element type of a native layout.</summary>
public interface IElementKind
{
}
