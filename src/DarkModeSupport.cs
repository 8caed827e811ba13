/// <summary>What the running Windows supports.</summary>
public static class DarkModeSupport
{
    /// <summary>Whether progress bars have states (normal, error, paused): Windows Vista and later.</summary>
    public static bool SupportsProgressBarStates => PlatformInfo.WindowsVistaOrLater;
}
