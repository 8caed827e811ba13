/// <summary>
/// A node of a circular doubly linked chain: the first node's <see cref="Previous"/> is the last one
/// (<see cref="SubscriptionNode{T}"/>, walked by <see cref="SubjectBase{T}"/>).
/// </summary>
public abstract class LinkedNode<TSelf, TValue> where TSelf : LinkedNode<TSelf, TValue>
{
    public TSelf? Previous { get; protected internal set; }

    public TSelf? Next { get; protected internal set; }
}
