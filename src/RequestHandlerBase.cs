public abstract class RequestHandlerBase : RegisteredBase<RequestEvent>
{
    protected RequestHandlerBase(HostServices? services = null, bool register = true) : base(services, register)
    {
    }
}
