/// <summary>
/// Holds an optional payload object that only this class can change.
/// </summary>
public abstract class ObjectHolderBase : IDisplayable
{
    protected ObjectHolderBase(object? payload = null) => Payload = payload;

    public object? Payload { get; private set; }
}
