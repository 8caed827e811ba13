public sealed class FallbackResolver : ResolverBase
{
    public override MessageKind TryResolve(out ActionRequest request)
    {
        MessageKind kind = MessageKind.Accepted;

        Host.Submit(request = ActionRequest.None, kind, null);
        return kind;
    }
    public override bool Accepts(MessageKind kind, bool strict) => true;
}
