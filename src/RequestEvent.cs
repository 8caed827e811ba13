public class RequestEvent : GenericEventArgsBase<RequestKind, object?>
{
    public RequestEvent(RequestKind kind, object? value, object? sender = null) : base(kind, value, sender)
    {
    }
}
