using System.Collections.Concurrent;

/// <summary>
/// The actions a <see cref="DataEntity"/> defers until it stops deferring: taken in order, then invalidated.
/// </summary>
public sealed class NotSupportedStub<T>
{
    private readonly ConcurrentQueue<T> items = new();

    public bool TryTake(out T item) => items.TryDequeue(out item!);

    public void Invalidate() => items.Clear();
}
