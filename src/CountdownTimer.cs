/*
 * Measures time since creation and, given a positive duration, runs a one-second timer that
 * reports progress snapshots to the scheduler until the time runs out. SetDuration starts the
 * timer when one is needed and stops it when the duration becomes non-positive. StopTimer reports
 * completion to the scheduler. The most recently constructed instance is exposed through Current.
 */
using System;
using System.ComponentModel;
using System.Timers;

public sealed class CountdownTimer : HostBase, ICountdown, IDisposable
{
    private static CountdownTimer current;
    private DateTime startedAt;
    private TimeSpan duration;
    private int tickCount;
    private Timer timer;

    public static CountdownTimer Current
    {
        get => current;
        private set => current = value;
    }

    public CountdownTimer(int length = 0) : base(null, null)
    {
        Current = this;
        startedAt = DateTime.UtcNow;
        duration = TimeSpan.Zero;
        SetDuration(length);
    }

    public TimeSpan Uptime => DateTime.UtcNow - startedAt;

    public TimeSpan Remaining
    {
        get
        {
            // A non-positive duration means no limit, so Remaining reports TimeSpan.MaxValue.
            if (duration <= TimeSpan.Zero)
                return TimeSpan.MaxValue;
            else
                return duration - Uptime;
        }
    }

    public ExecutionEvent Snapshot
    {
        get
        {
            if (duration <= TimeSpan.Zero)
                return new ExecutionEvent(0f, TimeUnit.Seconds, startedAt);
            else
                return new ExecutionEvent(Uptime, Remaining);
        }
    }

    public void SetDuration(int length, ISynchronizeInvoke synchronizingObject = null)
    {
        var previous = duration;
        // Compared with previous below; an unchanged duration returns early, after only the
        // synchronizing object has been updated.
        duration = TimeoutManager.GetValidatedTimeout(duration, length);

        synchronizingObject ??= ApplicationBase.SharedContext;
        if (timer != null && timer.SynchronizingObject != synchronizingObject) { timer.SynchronizingObject = synchronizingObject; }

        if (duration == previous)
            return;

        if (duration <= TimeSpan.Zero)
        {
            StopTimer();
            return;
        }

        // A running timer keeps its start time, so a changed duration is measured from the
        // original start and not from this call.
        if (timer == null)
        {
            startedAt = DateTime.UtcNow;
            timer = new Timer();
            timer.SynchronizingObject = synchronizingObject ?? ApplicationBase.SharedContext;
            timer.Interval = 1000;
            timer.Elapsed += OnTimerElapsed;
            timer.Start();
        }
    }

    private void StopTimer()
    {
        timer?.Stop();
        timer?.Dispose();
        timer = null;

        tickCount = 0;
        Scheduler.OnFinished(Snapshot, duration);
    }

    private void OnTimerElapsed(object sender, ElapsedEventArgs e)
    {
        ++tickCount;
        // Each tick checks the remaining time; at zero or below, the timer is stopped and
        // completion is reported in place of a progress snapshot.
        if (Remaining.Ticks <= 0)
        {
            StopTimer();
            return;
        }

        Scheduler.OnStarting(Snapshot);
    }

    public void Dispose()
    {
        timer?.Stop();
        timer?.Elapsed -= OnTimerElapsed;
        timer?.Dispose();
    }
}
