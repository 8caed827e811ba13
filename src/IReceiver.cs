/// <summary>
/// Receives the values that <see cref="EventBus.Dispatch{T, TArg}"/> hands on.
/// </summary>
public interface IReceiver<in T>
{
    void Handle(T value);
}
