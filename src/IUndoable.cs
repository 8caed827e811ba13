// Marker of objects whose edits can be undone (settings and data entities); always with IEditable.
public interface IUndoable
{
}
