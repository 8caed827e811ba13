public class ProcessorEvent : GenericEventArgsBase<ProcessorEventKind, object?>
{
    public ProcessorEvent(ProcessorEventKind kind, object? value, object? sender = null) : base(kind, value, sender)
    {
    }
}
