/*
 * Guards a single running instance with a named operating-system mutex. Acquire prefixes the name,
 * builds the lock and tries to take it at once. Owned then reports whether this instance holds the
 * mutex. Dispose runs only once, and it releases the mutex only when owned.
 */
using System;
using System.Text.Json.Serialization;
using System.Threading;

public sealed class SingleInstanceLock : IDisposable
{
    /// <summary>
    /// Get mutex name
    /// </summary>
    private readonly string _name;

    /// <summary>
    /// Mutex object
    /// </summary>
    private Mutex? _mutex;

    private bool _owned;
    private bool _disposed;

    /// <summary>
    /// Create instance
    /// </summary>
    /// <param name="name"></param>
    public static SingleInstanceLock Acquire([System.Diagnostics.CodeAnalysis.NotNull] string name, bool noncePrefix = false)
    {
        ArgumentNullException.ThrowIfNull(name);

        // noncePrefix true puts the name in the Global\ namespace, shared across sessions.
        // Otherwise the name stays in the current session's Local\ namespace.
        var instance = new SingleInstanceLock((noncePrefix ? @"Global\" : @"Local\") + name);
        instance.TryAcquire();
        return instance;
    }

    private SingleInstanceLock(string name)
    {
        _name = name;
    }

    [JsonPropertyName("")]
    public bool Owned
    {
        get => _owned;
        set => _owned = value;
    }

    /// <summary>
    /// Try <see cref="Mutex"/> lock
    /// </summary>
    public bool TryAcquire()
    {
        // mark initialize
        Owned = true;

        try
        {
            // Asking for initial ownership means a newly created mutex is already held by this
            // thread, so no wait is needed.
            _mutex = new Mutex(true, _name, out var createdNew);

            if (!createdNew)
            {
                // An existing mutex is waited for up to 2000 ms. On timeout the handle is closed,
                // so Dispose finds nothing to release.
                Owned = _mutex.WaitOne(2000, false);

                // abort
                if (!Owned)
                {
                    _mutex.Dispose();
                    _mutex = null;
                }
            }
        }
        catch (AbandonedMutexException)
        {
        }
        catch (UnauthorizedAccessException)
        {
            // mark failed!
            Owned = false;
        }
        catch (Exception)
        {
            // mark failed!
            Owned = false;
        }

        // Owned was set true before trying. An AbandonedMutexException, which still grants
        // ownership, therefore leaves it true, while any other exception sets it false.
        return Owned;
    }

    /// <summary>
    /// Release handle
    /// </summary>
    public void Dispose()
    {
        // prevent duplicate release
        if (_disposed)
        {
            return;
        }

        // The flag is set first, so a repeat call returns early even if the release below throws.
        _disposed = true;

        if (_mutex is null)
        {
            return;
        }

        // release instance
        try
        {
            // ReleaseMutex succeeds only on the thread that acquired the mutex. Any exception here
            // is swallowed.
            if (Owned)
            {
                _mutex.ReleaseMutex();
                Owned = false;
            }
            _mutex.Dispose();
        }
        catch (Exception)
        {
            // ignore
        }
        _mutex = null;
    }
}
