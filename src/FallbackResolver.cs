public sealed class FallbackResolver : ResolverBase
{
    public override ConnectionState TryResolve(out Subscription request)
    {
        ConnectionState kind = ConnectionState.Active;

        Host.Initialize(request = Subscription.Empty, kind, null);
        return kind;
    }
    public override bool Accepts(ConnectionState kind, bool strict) => true;
}
