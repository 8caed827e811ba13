/*
 * Restores a saved window placement after the form loads, then saves the placement on every later
 * resize or move; all of this is skipped at design time.
 */
using System;
using System.Windows.Forms;

public partial class MainWindow : ThemedForm
{
    protected virtual void OnLoaded(EventArgs e)
    {
    }

    /// <summary>
    /// Layout stays suspended across the base load and the OnLoaded hook, so work done in
    /// subclasses is laid out in one pass when layout resumes.
    /// </summary>
    protected sealed override void OnLoad(EventArgs e)
    {
        SuspendLayout();
        base.OnLoad(e);
        OnLoaded(e);
        ResumeLayout(true);
        if (DesignTime.IsActive)
        {
            return;
        }
        if (_savedPlacement != null)
        {
            WindowPlacement.Restore(this, _savedPlacement, true);
        }
        _lastWindowState = WindowState;
        // Tracking turns on only after the restore, so the resize and move events raised by the
        // restore itself do not save over the stored placement.
        _placementTracking = true;
    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        if (DesignTime.IsActive)
        {
            return;
        }
        if (_placementTracking)
        {
            WindowPlacement.Save(this);
        }
    }

    protected override void OnMove(EventArgs e)
    {
        base.OnMove(e);
        if (DesignTime.IsActive)
        {
            return;
        }
        if (_placementTracking)
        {
            WindowPlacement.Save(this);
        }
    }
}
