using System.Windows.Forms;

// The rest of PositionTrackingForm (src/PositionTrackingForm.cs): its tray icon, the placement it restores at load and
// the state it tracks while it saves its placement.
public partial class PositionTrackingForm
{
    private NotifyIcon _notifyIcon;

    private FormWindowState _lastWindowState;

    private bool _captureResizeEvents;

    private nint _lastMonitor;

    /// <summary>The placement kept for this window, restored at load; null when none is kept or the window keeps none.</summary>
    protected virtual LayoutConstraints? InitialWindowRestoreBounds => SavesState ? ScreenHelper.FindPlacement(this) : null;

    /// <summary>A window with a tray icon stays off the taskbar.</summary>
    protected virtual void ConfigureTaskbarWindow() => ShowInTaskbar = TrayIcon is null;
}
