using System.Collections;

// The rest of SubjectBase<T> (src/SubjectBase.cs): its options and state, current value and subscription chain.
public abstract partial class SubjectBase<T>
{
    private SubjectFlags state;
    private T currentValue;
    private SubscriptionNode<T>? subscriptions;

    bool Checkable.IsEmpty => HasNoSubscribers;

    IEnumerator IEnumerable.GetEnumerator()
    {
        var subscription = Volatile.Read(ref subscriptions);
        var end = subscription?.Previous;
        while (subscription is not null)
        {
            yield return subscription.Observer;
            if (subscription == end) yield break;
            subscription = subscription.Next;
        }
    }
}
