/// <summary>Marker of a model whose changes are sent through the bus of its context.</summary>
public interface IExternalNotifier
{
}
