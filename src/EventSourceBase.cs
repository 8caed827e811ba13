public abstract class EventSourceBase : RegisteredComponent<EventRecord>
{
    protected EventSourceBase(HostServices? services = null, bool register = true) : base(services, register)
    {
    }
}
