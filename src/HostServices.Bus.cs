// The rest of HostServices (src/HostServices.cs): the message bus that EventBus, the models and the settings use.
// Receivers register for a message type and a channel (Publish), messages are sent to the receivers of their type
// and channel (Send), Notify drops all registrations of a receiver.
public abstract partial class HostServices
{
    private static HostServices? defaultInstance;

    /// <summary>Whether <paramref name="target"/> receives the messages of type <typeparamref name="T0"/> on the channel.</summary>
    public abstract bool Contains<T0, T1>(object target, T1 argument) where T0 : class;

    /// <summary>Registers <paramref name="receiver"/> for the messages of type <typeparamref name="T1"/> on the channel <paramref name="argument"/>.</summary>
    public abstract void Publish<T0, T1, T2>(T0 receiver, T2 argument, HandlerAction<T0, T1> handler) where T0 : class where T1 : class;

    /// <summary>Drops every registration of <paramref name="source"/>.</summary>
    public abstract void Notify(object source);

    /// <summary>Sends <paramref name="value"/> to the receivers of its type on the channel <paramref name="argument"/>.</summary>
    public abstract T0 Send<T0, T1>(T0 value, T1 argument) where T0 : class;

    protected abstract partial class HandlerBase
    {
        public abstract void Invoke(object target, object argument);
    }
}
