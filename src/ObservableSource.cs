using R3;

// ReSharper disable once CheckNamespace

public abstract class ObservableSource<T> : Observable<T>
{
    protected ObservableSource()
    {
    }
}
