public class EventRecord : GenericEventArgsBase<EventRecordKind, object?>
{
    public EventRecord(EventRecordKind kind, object? value, object? sender = null) : base(kind, value, sender)
    {
    }
}
