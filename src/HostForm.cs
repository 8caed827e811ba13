using System;
using System.Windows.Forms;

/// <summary>
/// Provides a form that can be shown, hidden, refreshed, enabled and closed through the application's interfaces.
/// </summary>
public class HostForm : Form, IToggleable, IFlag, IRefreshable, IRefreshStatus, IToggleable2, IBaseToggle, IFocusTarget, IWindowClosing, IActivatable
{
    private bool _visible;

    public HostForm()
    {
    }

    /// <summary>
    /// Refreshes the content of the form; called before the form is shown.
    /// </summary>
    public virtual void RefreshForm()
    {
    }

    void IRefreshable.Refresh()
    {
        RefreshForm();
    }

    bool IRefreshStatus.CanRefresh => true;

    bool IRefreshStatus.IsRefreshable => true;

    /// <summary>
    /// Hides the form on its own thread.
    /// </summary>
    public virtual void HideForm()
    {
        if (InvokeRequired)
        {
            Invoke(new Action(HideForm));
            return;
        }

        Hide();
    }

    /// <summary>
    /// Refreshes and shows the form on its own thread.
    /// </summary>
    public virtual void ShowForm()
    {
        if (InvokeRequired)
        {
            Invoke(new Action(ShowForm));
            return;
        }

        RefreshForm();
        Show();
    }

    bool IFlag.Flagged
    {
        get => _visible = Visible;
        set
        {
        _visible = value;
        if (value)
        {
            ShowForm();
            return;
        }

        HideForm();
        }
    }

    bool IToggleable.IsEnabled3 => Enabled;

    bool IFocusTarget.IsFocused => ContainsFocus;

    bool IToggleable2.IsEnabled
    {
        get => Enabled;
        set => Enabled = value;
    }

    void IWindowClosing.Close()
    {
        Close();
    }

    void IActivatable.Activate()
    {
        Show();
    }

    void IActivatable.Deactivate()
    {
        Hide();
    }
}
