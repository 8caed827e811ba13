/// <summary>Marker of an item shown with a label.</summary>
public interface ILabelled2
{
}
