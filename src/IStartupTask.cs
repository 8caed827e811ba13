/// <summary>
/// A service that the host initializes on the UI thread before the main window is created.
/// </summary>
public interface IStartupTask
{
    void Initialize();
}
