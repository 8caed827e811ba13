using System;
using System.Windows.Forms;

public partial class PositionTrackingForm
{

    /// <summary>Whether the tray icon is on (the roaming setting <see cref="AppSettings2.TrayIconEnabled"/>).</summary>
    protected static bool TrayIconEnabled => (AppSettings5.Instance?.Roaming as AppSettings2)?.TrayIconEnabled ?? false;

    /// <summary>Shows the tray icon when its setting is on; a click on it brings the window back.</summary>
    protected override void OnHandleCreated(EventArgs e)
    {
        base.OnHandleCreated(e);
        if (_notifyIcon != null || !TrayIconEnabled)
            return;

        _notifyIcon = new NotifyIcon { Icon = Icon, Text = Text.Length > 63 ? Text.Substring(0, 63) : Text, Visible = true };
        _notifyIcon.MouseClick += (_, _) => RestoreFromTray();
    }

    private void RestoreFromTray()
    {
        Show();
        if (WindowState == FormWindowState.Minimized)
            WindowState = FormWindowState.Normal;
        Activate();
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
        _notifyIcon?.Dispose();
        _notifyIcon = null;
        base.OnFormClosed(e);
    }
}
