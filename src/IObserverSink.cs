public partial interface IObserverSink<in T> : IReceiver<T>, IHandler<T> where T : class
{
    public void Deliver()
    {
        // With no scheduler nothing is sent; otherwise this sink is dispatched with a default Unit
        // argument.
        var services = Scheduler;
        if (services is null) return;
        EventBus.Dispatch<T, Unit>(services, this, default);
    }
}
