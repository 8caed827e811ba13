/*
 * HostServices in which every shown member throws NotSupportedException, so each query, dispatch,
 * notification or send routed to it fails at the call; EventBus.Dispatch reaches it through
 * Publish, since it is not a MessageRegistry.
 */
using System.Runtime.CompilerServices;

public sealed class StubScheduler : HostServices
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override bool Contains<T0, T1>(object target, T1 argument) => throw new NotSupportedException();

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void Publish<T0, T1, T2>(T0 receiver, T2 argument, HandlerAction<T0, T1> handler) => throw new NotSupportedException();

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void DispatchTo<T0, T1>(IReceiver<T0> receiver, T1 argument) where T0 : class => throw new NotSupportedException();

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void Notify(object source) => throw new NotSupportedException();

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override T0 Send<T0, T1>(T0 value, T1 argument) => throw new NotSupportedException();
}
