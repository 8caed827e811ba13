using System;
using System.Windows.Forms;

/// <summary>
/// Provides a form that can be shown, hidden, refreshed, enabled and closed through the application's interfaces.
/// </summary>
public class HostForm : Form, IToggleable, IFlag, IRefreshable, IRefreshStatus, IToggleable2, IBaseToggle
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

    bool IFlag.__n438dc142a1a7d273f3c1e039()
    {
        return _visible = Visible;
    }

    void IFlag.__nbcf59880701acb29e1bcaada(bool value)
    {
        _visible = value;
        if (value)
        {
            ShowForm();
            return;
        }

        HideForm();
    }

    bool IFocusTarget.IsFocused => ContainsFocus;

    bool IToggleable2.IsEnabled
    {
        get => Enabled;
        set => Enabled = value;
    }

    void ICloseable.__n8d0731695e19b55c7234bee8()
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
