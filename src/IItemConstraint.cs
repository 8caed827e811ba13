/// <summary>Marker of an item that a constrained host may hold.</summary>
public interface IItemConstraint
{
}
