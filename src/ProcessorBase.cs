public abstract class ProcessorBase : RegisteredComponent<ProcessorEvent>
{
    protected ProcessorBase(HostServices? services = null, bool register = true) : base(services, register)
    {
    }
}
