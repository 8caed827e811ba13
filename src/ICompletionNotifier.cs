public partial interface ICompletionNotifier
{
    /// <summary>
    /// Passes this object to the scheduler's Notify; does nothing when Scheduler is null.
    /// </summary>
    public void NotifyScheduler() => Scheduler?.Notify(this);
}
