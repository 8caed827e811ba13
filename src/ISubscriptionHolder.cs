/*
 * Exposes the current head of the subscription list as the IStartable beginning.
 */
using System.Collections;

public partial interface ISubscriptionHolder<T> : IEnumerable, Checkable, ICommandLifecycle
{
    SubscriptionNode<T> IStartable<SubscriptionNode<T>>.Beginning => SubscriptionsRef;
}
