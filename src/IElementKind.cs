/// <summary>An element type of a native buffer.</summary>
public interface IElementKind
{
}
