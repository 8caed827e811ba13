using R3;

/// <summary>
/// An observable that holds a current value and hands each new one on to its subscribers (the base of
/// <see cref="ValueSubject{T}"/>).
/// </summary>
public abstract class ObserverBase<T> : ObservableSource<T>
{
    private readonly Subject<T> subscribers = new();
    private readonly PublishedSubjectOptions options;
    protected T _value;

    protected ObserverBase(T current, PublishedSubjectOptions option)
    {
        _value = current;
        options = option;
    }

    /// <summary>Stores <paramref name="value"/> as the current value and hands it on; false once completed.</summary>
    protected bool CustomOperation(T value)
    {
        if (subscribers.IsDisposed) return false;
        if ((options & PublishedSubjectOptions.WithLock) != 0)
        {
            lock (subscribers)
            {
                _value = value;
                subscribers.OnNext(value);
            }
        }
        else
        {
            _value = value;
            subscribers.OnNext(value);
        }
        return true;
    }

    public void OnError(Exception error) => subscribers.OnErrorResume(error);

    public void OnCompleted(Result result) => subscribers.OnCompleted(result);

    protected void CompleteCore(Result result, bool dispose)
    {
        subscribers.OnCompleted(result);
        if (dispose) subscribers.Dispose();
    }

    protected override IDisposable SubscribeCore(Observer<T> observer) => subscribers.Subscribe(observer.OnNext, observer.OnErrorResume, observer.OnCompleted);
}
