/// <summary>
/// Counts a session down in whole seconds. SetDuration adds to the running duration and starts a
/// one-second System.Timers.Timer the first time the duration becomes positive. Each tick passes a
/// Progress snapshot to the engine. Once the remaining time reaches zero, Finish stops the timer
/// and reports the session end. A duration of zero or less means no countdown, with Remaining at
/// TimeSpan.MaxValue and an indeterminate Snapshot.
/// </summary>
public sealed class SessionTimer : ContextBase, IServiceHost, IEventSource, IDispatcher, IDecimal, IConfigurable, ICountdown, System.IDisposable
{
    System.DateTime startedAt;
    System.TimeSpan duration;
    int tickCount;
    System.Timers.Timer? timer;

    public static SessionTimer Current { get; private set; }
    public SessionTimer(int seconds = 0) : base(null, null)
    {
        // Each new instance overwrites Current, so earlier instances are no longer reachable
        // through it.
        Current = this;
        startedAt = System.DateTime.UtcNow;
        duration = System.TimeSpan.Zero;
        // With the default of 0 seconds the duration stays zero, SetDuration returns early and no
        // timer starts.
        SetDuration(seconds);
    }
    public System.DateTime StartedAt => startedAt;
    public System.TimeSpan Elapsed => System.DateTime.UtcNow - StartedAt;
    public System.TimeSpan Remaining
    {
        get
        {
            // Without a positive duration there is no deadline, which MaxValue represents.
            if (!(duration > System.TimeSpan.Zero))
            {
                return System.TimeSpan.MaxValue;
            }

            // This goes negative once the deadline has passed; for example, a 60-second duration
            // read after 61 seconds gives -1 second.
            return duration - Elapsed;
        }
    }
    public Progress Snapshot
    {
        get
        {
            if (!(duration > System.TimeSpan.Zero))
            {
                return new Progress(0f, StatusCode.Indeterminate, StartedAt);
            }

            return new Progress(Elapsed, Remaining);
        }
    }
    public void SetDuration(int seconds, System.ComponentModel.ISynchronizeInvoke? synchronizingObject = null)
    {
        System.TimeSpan previous = duration;
        // The seconds are added to the existing duration instead of replacing it: calls with 30
        // and then 15 give 45 seconds, and a negative value shortens it.
        duration = DateTimeUtil.AddWholeSeconds(duration, seconds);
        synchronizingObject ??= AppHost2.CurrentContext;
        // The synchronizing object is updated even when the duration is unchanged, so timer events
        // marshal to the latest context.
        if (timer != null && timer.SynchronizingObject != synchronizingObject)
        {
            timer.SynchronizingObject = synchronizingObject;
        }

        if (duration == previous)
        {
            return;
        }

        // Cutting the total to zero or below ends the session at once, even if no timer ever ran.
        if (duration <= System.TimeSpan.Zero)
        {
            Finish();
            return;
        }

        // Only the first positive duration creates the timer; later increases just move the
        // deadline that each tick checks.
        if (timer == null)
        {
            timer = new System.Timers.Timer();
            timer.SynchronizingObject = synchronizingObject ?? AppHost2.CurrentContext;
            timer.Interval = 1000.0;
            timer.Elapsed += OnTimerElapsed;
            timer.Start();
        }
    }
    void Finish()
    {
        timer?.Stop();
        timer?.Dispose();
        timer = null;
        tickCount = 0;
        // The snapshot is taken after the reset; with a positive duration it carries the elapsed
        // time and a non-positive remaining time.
        Engine.OnSessionEnded(Snapshot, duration);
    }
    void OnTimerElapsed(object? sender, System.Timers.ElapsedEventArgs args)
    {
        tickCount++;
        // The check runs on every one-second tick and measures from StartedAt, so ticks that fire
        // late do not delay the end.
        if (Remaining.Ticks <= 0L)
        {
            Finish();
            return;
        }

        Engine.OnBeforeStart(Snapshot);
    }
    /// <summary>
    /// Unlike Finish, this leaves the timer field set and does not notify the engine.
    /// </summary>
    public void Dispose()
    {
        timer?.Stop();
        if (timer != null)
        {
            timer.Elapsed -= OnTimerElapsed;
        }

        timer?.Dispose();
    }
}
