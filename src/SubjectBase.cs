/*
 * Base for subjects that hold a current value and push it to a linked list of subscription nodes.
 * One state field keeps construction-time option bits apart from completed, failed and disposed
 * bits. The completion paths detach the list under a lock and then call OnCompleted on each
 * observer outside it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;

public abstract partial class SubjectBase<T> : ObservableSource<T>, IEnumerable, Checkable, ICommandLifecycle, IValueHolder<T>, ISubscriptionHolder<T>
{
    protected SubjectBase(T value, SubjectFlags properties = SubjectFlags.None)
    {
        // Only option bits are kept, so a new subject always starts active.
        state = properties & SubjectFlags.OptionsMask;
        currentValue = value;
    }

    protected bool TrySetValue(T value)
    {
        if ((state & SubjectFlags.DistinctValues) != 0 && ValueEquals(currentValue, value)) return false;
        // The value is stored before Publish runs, so a terminated subject keeps it unsent and a
        // disposed one keeps it and then throws.
        currentValue = value;
        Publish(value);
        return true;
    }

    /// <summary>
    /// Two nulls are equal and one null never equals a non-null; otherwise the default comparer
    /// decides.
    /// </summary>
    protected virtual bool ValueEquals(T left, T right) =>
        CompareHelper.SameNullness(left, right) && (left is null || EqualityComparer<T>.Default.Equals(left, right));

    ref SubscriptionNode<T> ISubscriptionHolder<T>.SubscriptionsRef => ref subscriptions;

    public bool HasNoSubscribers => Volatile.Read(ref subscriptions) is null;

    protected bool IsTerminated
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)] get => (state & SubjectFlags.Completed) != 0;
    }

    protected bool IsDisposed
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)] get => (state & SubjectFlags.Disposed) == SubjectFlags.Disposed;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected void SetState(SubjectFlags value) => state = (state & SubjectFlags.OptionsMask) | value;

    /// <summary>
    /// Neither terminated nor disposed.
    /// </summary>
    public bool IsActive
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)] get => (state & SubjectFlags.StateMask) == 0;
    }

    protected virtual void OnSubscriptionsCleared()
    {
    }

    void Publish(T value)
    {
        ThrowIfDisposed();
        if (IsTerminated) return;
        var subscription = Volatile.Read(ref subscriptions);
        // The head's Previous is taken as the tail, so each node is visited once from head to
        // tail; the list is read without the lock.
        var end = subscription?.Previous;
        while (subscription is not null)
        {
            subscription.Observer.OnNext(value);
            if (subscription == end) return;
            subscription = subscription.Next;
        }
    }

    protected void CompleteWithResult(R3.Result result)
    {
        ThrowIfDisposed();
        if (IsTerminated) return;
        CompleteCore(result);
    }

    void CompleteCore(R3.Result result)
    {
        SubscriptionNode<T>? subscription = null;
        lock (this)
        {
            // Rechecked under the lock so only one caller completes; a later caller returns, or
            // throws if the subject was disposed.
            if (IsActive)
            {
                SetState(result.IsSuccess ? SubjectFlags.Completed : SubjectFlags.Completed | SubjectFlags.Failed);
                subscription = DetachSubscriptions();
            }
            else
            {
                ThrowIfDisposed();
                return;
            }
        }

        var next = subscription;
        var end = next?.Previous;
        while (next is not null)
        {
            next.Observer.OnCompleted(result);
            if (next == end) return;
            next = next.Next;
        }
    }

    SubscriptionNode<T>? DetachSubscriptions()
    {
        // Swapping in null first makes later publishes see no subscribers while the old list is
        // walked and returned.
        var subscription = Interlocked.Exchange(ref subscriptions, default);
        var next = subscription;
        var end = next?.Previous;
        while (next is not null)
        {
            next.GetOwner(out _);
            if (next == end) break;
            next = next.Next;
        }
        OnSubscriptionsCleared();
        return subscription;
    }

    protected void CompleteWithOptionalResult(R3.Result? result, bool dispose)
    {
        SubscriptionNode<T>? subscription = null;
        lock (this)
        {
            if (IsDisposed) return;
            var originSubscriptions = DetachSubscriptions();
            // Observers hear of completion only when a result is given or NotifyOnDispose is set,
            // and only if not already terminated; a null result is sent as Success.
            if (result.HasValue || (state & SubjectFlags.NotifyOnDispose) != 0)
            {
                if (!IsTerminated)
                    subscription = originSubscriptions;
            }
            if (dispose) SetState(SubjectFlags.Disposed);
        }

        while (subscription is not null)
        {
            subscription.Observer.OnCompleted(result ?? R3.Result.Success);
            subscription = subscription.Next;
        }
    }

    protected void ThrowIfDisposed() => ObjectDisposedException.ThrowIf(IsDisposed, this);

    public override string? ToString()
    {
        return currentValue?.ToString();
    }
}
