/// <summary>
/// State of the host and its UI thread.
/// </summary>
[System.Flags]
public enum HostFlags
{
    None = 0,
    IsStarted = 1,
    CanStart = 2,
    Signaled = 4,
    MainWindowCreated = 8,
    MainWindowShown = 16,
    MessageLoopRunning = 32,
    Suspended = 64,
    ThreadRunning = 128,
    Verbose = 256,
}
