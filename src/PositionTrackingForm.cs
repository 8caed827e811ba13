/*
 * Keeps a form's window placement saved across sessions and builds a screen-information record for
 * the application host. The form restores saved bounds once at load, then saves its placement on
 * each resize, move or change of monitor, and once more while closing. Saving during resize, move
 * and monitor changes is off until load finishes. Every step that touches placement is skipped
 * when ComparerFactory.IsProcessPathMatch is true.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public partial class PositionTrackingForm : StateForm
{
    private const int WM_WINDOWPOSCHANGED = 0x0047;

    public DisplayModeKind DisplayMode => DisplayModeKind.Aero;

    protected virtual NotifyIcon TrayIcon => _notifyIcon;

    protected virtual bool SavesState => true;

    protected sealed override void OnLoad(EventArgs e)
    {
        if (!ComparerFactory.IsProcessPathMatch) ConfigureTaskbarWindow();

        // Layout is suspended around the base load and OnLoadCore, so the changes a subclass makes
        // there are laid out in a single pass.
        SuspendLayout();
        base.OnLoad(e);
        OnLoadCore(e);
        ResumeLayout(true);

        // When this is true, load stops here, so the form gets no placement restore, no host
        // signal and no saving.
        if (ComparerFactory.IsProcessPathMatch)
            return;

        if (InitialWindowRestoreBounds != null)
            ScreenHelper.RestorePlacement(this, InitialWindowRestoreBounds, true);

        AppHost2.Current3.SignalEvent(this);

        _lastWindowState = WindowState;

        // This is set last, so moves and resizes caused by the restore above are not saved back as
        // new placement.
        _captureResizeEvents = true;
    }

    protected virtual void OnLoadCore(EventArgs e)
    {
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        if (ComparerFactory.IsProcessPathMatch)
            return;

        ScreenHelper.SavePlacement(this);

        base.OnFormClosing(e);
    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);

        if (ComparerFactory.IsProcessPathMatch)
            return;

        if (_captureResizeEvents)
            ScreenHelper.SavePlacement(this);
    }

    protected override void OnMove(EventArgs e)
    {
        base.OnMove(e);

        if (ComparerFactory.IsProcessPathMatch)
            return;

        if (_captureResizeEvents)
            ScreenHelper.SavePlacement(this);
    }

    private void OnWindowPositionChanged()
    {
        // A flag of 2 asks for the nearest monitor, so a handle is always returned. Placement is
        // saved only when that handle differs from the one stored last.
        nint currentMonitor = NativeMethods2.MonitorFromWindow(Handle, 2);
        if (currentMonitor == _lastMonitor) return;

        _lastMonitor = currentMonitor;

        if (_captureResizeEvents)
            ScreenHelper.SavePlacement(this);
    }

    protected override void WndProc(ref Message m)
    {
        if (m.Msg == WM_WINDOWPOSCHANGED)
            OnWindowPositionChanged();

        base.WndProc(ref m);
    }
}

public abstract partial class WindowHostBase : ApplicationBase
{
    private ReloadNotifier _reloadNotifier;

    /// <summary>
    /// The instance registers itself as Profiler as soon as it is constructed.
    /// </summary>
    protected WindowHostBase(ClientRequest request, AppHost2 host = null) : base(request, host) =>
        Profiler = this;

    [System.Runtime.CompilerServices.SpecialName]
    public override ReloadNotifier GetSettingsStore() => _reloadNotifier ??= new();

    protected override CachedLicenseCheck CreateContext() => new DialogCommandHandler(ContextDefaults.Dialog);

    protected sealed override RegionContext CollectScreenInfo()
    {
        using var trace = ApplicationBase.BeginTrace(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

        var machineId = MachineIdentity.MachineId;
        // If AllScreens is null, the count falls back to 1. If PrimaryScreen is null, the bounds
        // are empty, so Width and Height are 0.
        var screens = System.Windows.Forms.Screen.AllScreens?.Length ?? 1;
        var scale = DpiHelper.DpiScale;
        var primaryBounds = System.Windows.Forms.Screen.PrimaryScreen?.Bounds ?? Rectangle.Empty;

        var metrics = new DisplayMetrics
        {
            Dpi = screens,
            Scale = scale,
            Height = primaryBounds.Height,
            Width = primaryBounds.Width,
        };

        var session = new RegionContext(machineId,
            new ResourceLimits(metrics, ByteSize.ToLong(MetricSet.Current.Primary), null),
            new PlatformInfo2(default(JobStatus), null, null, null, null, null),
            null,
            null
        );

        return session;
    }
}
