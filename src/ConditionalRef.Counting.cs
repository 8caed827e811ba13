using System;
using System.Threading;

public ref partial struct ConditionalRef
{
    /// <summary>Counts one more holder of <paramref name="lock"/> until <see cref="Dispose"/>.</summary>
    public ConditionalRef(ref int @lock, Func<bool, bool>? exchange, bool disposeWhenEquals)
    {
        lockRef = ref @lock;
        this.exchange = exchange;
        this.disposeWhenEquals = disposeWhenEquals;
        Interlocked.Increment(ref lockRef);
    }

    /// <summary>Counts the holder off again and hands <c>disposeWhenEquals</c> to the exchange callback.</summary>
    public void Dispose()
    {
        if (Volatile.Read(ref lockRef) > 0)
            Interlocked.Decrement(ref lockRef);
        exchange?.Invoke(disposeWhenEquals);
    }
}
