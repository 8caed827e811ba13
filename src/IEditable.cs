// Marker of objects whose values can be edited (settings and data entities).
public interface IEditable
{
}
