/*
 * Stack-only mutex scope: the constructor waits without limit unless timeout is positive and
 * throws DelayException on timeout, and Release frees the mutex.
 */
using System.Threading;

public ref partial struct MutexLockScope
{
    private readonly Mutex mutex;

    public MutexLockScope(Mutex mutex, TimeSpan timeout = default)
    {
        this.mutex = mutex;

        if (!(timeout.Ticks > 0 ? mutex.WaitOne(timeout) : mutex.WaitOne()))
            throw new DelayException(timeout, null, null, null);
    }

    public void Release()
    {
        mutex.ReleaseMutex();
    }
}
