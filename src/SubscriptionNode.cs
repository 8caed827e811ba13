/*
 * Linked-list node for one R3 observer subscription; every shown member, the Observer getter,
 * GetOwner and Dispose, throws NotSupportedException when used.
 */
using System.Runtime.CompilerServices;

public sealed class SubscriptionNode<T> : LinkedNode<SubscriptionNode<T>, R3.Observer<T>>, IDisplayable, IDisposable
{
    public R3.Observer<T> Observer
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => throw new NotSupportedException();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void GetOwner(out ISubscriptionHolder<T> owner) => throw new NotSupportedException();

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Dispose() => throw new NotSupportedException();
}
