public class HandlerEvent : GenericEventArgsBase<HandlerEventKind, object?>
{
    public HandlerEvent(HandlerEventKind kind, object? value, object? sender = null) : base(kind, value, sender)
    {
    }
}
