/*
 * Forwards message and error dialogs to the static ApplicationHost.Instance, which stays null
 * until an ApplicationHost constructor has run.
 */
using System;
using System.Windows.Forms;

/// <summary>
/// Shows message and error dialogs through the running <see cref="ApplicationHost"/>.
/// </summary>
public static class Dialogs
{
    public static DialogOutcome ShowDialog(IWin32Window owner, ValidationMessage message, Notice notice = default, BindingOptions options = default)
    {
        // ShowMessageBox clears a top-most owner's TopMost while the dialog is open and shows the
        // dialog without an owner if the owner form is minimized.
        return ApplicationHost.Instance.ShowMessageBox(message, owner, notice, options);
    }

    public static DialogOutcome ShowError(IWin32Window owner, string message, string caption = "Error", Exception? exception = null, BindingOptions options = default)
    {
        return ApplicationHost.Instance.ShowError(message, caption, exception, owner, options);
    }
}
