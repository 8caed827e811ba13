using System.Windows.Forms;

/// <summary>
/// Shows the host's messages as dialogs.
/// </summary>
public interface BaseMessageHost
{
    DialogOutcome ShowMessageDialog(AppHost2 host, ValidationMessage message, object owner = null, Notice notice = default, BindingOptions options = default)
        => DialogResultMapper.Show(message, owner as IWin32Window);

    bool ApplyTheme(AppHost2 host) => true;
}
