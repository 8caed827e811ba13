/// <summary>
/// Joins six interfaces and adds a generic Accept whose items must implement IPoint3D.
/// </summary>
public interface IRecordVisitor : ILabeled, IBounded2, IElementKind, IProvider2, ISplittable, IPoint3D
{
    void Accept<T>(T item) where T : IPoint3D;
}
