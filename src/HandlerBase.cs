public abstract class HandlerBase : RegisteredComponent<HandlerEvent>
{
    protected HandlerBase(HostServices? services = null, bool register = true) : base(services, register)
    {
    }
}
