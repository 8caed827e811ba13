using System;
using System.Windows.Forms;

/// <summary>
/// Provides helper methods for showing message dialogs through the running application.
/// </summary>
public static class MessageDialogs
{
    /// <summary>
    /// Displays a message dialog with the specified arguments and owner handle.
    /// </summary>
    /// <param name="owner">The owner handle for the message dialog.</param>
    /// <param name="arg">Arguments for the message dialog.</param>
    /// <param name="settings">The optional settings for the message dialog.</param>
    /// <param name="flags">The optional flags for the message dialog.</param>
    /// <returns>A result indicating the outcome of the message dialog.</returns>
    public static CallStatus ShowMessage(
        IWin32Window owner,
        DialogRequest arg,
        CallSettings settings = default,
        CallFlags flags = default )
    {
        return ApplicationBase2.Current!.ShowMessageDialog2(arg, owner, settings, flags);
    }

    /// <summary>
    /// Displays an error dialog with the specified text and owner handle.
    /// </summary>
    /// <param name="owner">The owner handle for the message dialog.</param>
    /// <param name="text">The message text to display.</param>
    /// <param name="caption">The optional caption for the message dialog.</param>
    /// <param name="ex">The optional exception to include in the message dialog.</param>
    /// <param name="flags">The optional flags for the message dialog.</param>
    /// <returns>A result indicating the outcome of the message dialog.</returns>
    public static CallStatus ShowError(
        IWin32Window owner,
        string text,
        string caption = "Error",
        Exception? ex = null,
        CallFlags flags = default)
    {
       return ApplicationBase2.Current!.ShowError(text, caption, ex, owner, flags);
    }
}
