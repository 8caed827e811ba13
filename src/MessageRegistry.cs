/// <summary>
/// The default <see cref="HostServices"/>: a message bus that holds its receivers until they are dropped.
/// </summary>
public sealed class MessageRegistry : HostServices
{
    private readonly record struct Registration(object Receiver, object? Channel, HandlerBase Handler);

    private readonly Dictionary<Type, List<Registration>> registrations = new();

    public override bool Contains<T0, T1>(object target, T1 argument)
    {
        lock (registrations)
        {
            return registrations.TryGetValue(typeof(T0), out var list) && list.Exists(r => ReferenceEquals(r.Receiver, target) && Equals(r.Channel, argument));
        }
    }

    public override void Publish<T0, T1, T2>(T0 receiver, T2 argument, HandlerAction<T0, T1> handler)
    {
        ArgumentNullException.ThrowIfNull(receiver);
        ArgumentNullException.ThrowIfNull(handler);
        lock (registrations)
        {
            if (!registrations.TryGetValue(typeof(T1), out var list))
                registrations.Add(typeof(T1), list = new List<Registration>());
            if (list.Exists(r => ReferenceEquals(r.Receiver, receiver) && Equals(r.Channel, argument)))
                throw new InvalidOperationException();
            list.Add(new Registration(receiver, argument, new HandlerBase.DelegateHandler<T0, T1>(handler)));
        }
    }

    public override void Notify(object source)
    {
        lock (registrations)
        {
            foreach (var list in registrations.Values)
                list.RemoveAll(r => ReferenceEquals(r.Receiver, source));
        }
    }

    public override T0 Send<T0, T1>(T0 value, T1 argument)
    {
        ArgumentNullException.ThrowIfNull(value);
        Registration[] receivers;
        lock (registrations)
        {
            if (!registrations.TryGetValue(typeof(T0), out var list))
                return value;
            receivers = list.FindAll(r => Equals(r.Channel, argument)).ToArray();
        }
        foreach (var registration in receivers)
            registration.Handler.Invoke(registration.Receiver, value);
        return value;
    }

    internal void Dispatch<T, TArg>(IReceiver<T> receiver, TArg argument) where T : class
        => Publish<IReceiver<T>, T, TArg>(receiver, argument, static (handler, value) => handler.Handle(value));
}
