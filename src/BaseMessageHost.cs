using System.Windows.Forms;

/// <summary>
/// What the application host does for its message dialogs and its theme.
/// </summary>
public interface BaseMessageHost
{
    /// <summary>Shows the message as a task dialog owned by <paramref name="owner"/>, with the host's saved answers.</summary>
    DialogOutcome ShowMessageDialog(AppHost2 host, ValidationMessage message, object owner, Notice notice, BindingOptions options)
        => new TaskDialogMessageBox(message, host.Factory.GetServerOptions(), owner as IWin32Window, notice, options).Validate();

    /// <summary>Applies the colour mode of the user's theme; the start goes on whether or not the system has it.</summary>
    bool ApplyTheme(AppHost2 host)
    {
        ColorModeSwitcher.TrySetColorMode(host.Factory.GetUserOptions().Theme2);
        return true;
    }
}
