/// <summary>
/// A model with its own message bus; the others broadcast on <see cref="HostServices.Default"/>.
/// </summary>
public interface IMessageBrokerOwner
{
    HostServices MessageBroker { get; }
}
