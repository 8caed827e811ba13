// The rest of ISubscriptionHolder<T> (src/ISubscriptionHolder.cs): the head of its subscription chain.
public partial interface ISubscriptionHolder<T> : IStartable<SubscriptionNode<T>>
{
    ref SubscriptionNode<T> SubscriptionsRef { get; }
}
