using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using TaskDialog = DevComponents.DotNetBar.TaskDialog;

// The rest of TaskDialogPresenter (src/TaskDialogPresenter.cs): the commands' backing fields, the actions the
// about dialog offers, the dialog that is open, and what a command link does when it is clicked.
public abstract partial class TaskDialogPresenter : IFocusTarget
{
    private Command _secondaryCommandBacking, _tertiaryCommandBacking, _summaryCommandBacking, _detailCommandBacking,
        _helpCommandBacking, _toolCommandBacking, _reportCommandBacking, _saveCommandBacking, _loadCommandBacking,
        _exportCommandBacking, _importCommandBacking, _printCommandBacking, _previewCommandBacking,
        _confirmCommandBacking, _cancelCommandBacking, _retryCommandBacking;

    private Action _firstActionBacking, _secondActionBacking, _thirdActionBacking;

    /// <summary>Whether this presenter's task dialog is open.</summary>
    protected bool IsDialog { get; private set; }

    private IWin32Window _TaskDialogOwner;

    private string _TaskDialogHostFormName;

    bool IToggleable.IsEnabled3 => IsDialog;

    bool IFlag.Flagged
    {
        get => IsDialogOpen;
        set => IsDialogOpen = value;
    }

    /// <summary>Shows the presenter's own dialog (the about box, the trial notice, the start prompt).</summary>
    protected abstract void _demoTaskDialogInfo();

    /// <summary>
    /// A command link was clicked: the three action links run their actions; the links of the home, update, upgrade,
    /// purchase and registration pages close the dialog with that page's result and open the page; any other link
    /// closes the dialog with the custom result.
    /// </summary>
    private void OnCommandExecuted(object sender, EventArgs e)
    {
        Action action = sender == _helpCommandBacking ? FirstAction : sender == _toolCommandBacking ? SecondAction : sender == _reportCommandBacking ? ThirdAction : null;
        if (action is not null)
        {
            action();
            return;
        }
        NotificationKind? kind = sender == _secondaryCommandBacking ? NotificationKind.Update
            : sender == _tertiaryCommandBacking ? NotificationKind.Upgrade
            : sender == _summaryCommandBacking ? NotificationKind.Purchase
            : sender == _detailCommandBacking ? NotificationKind.Registered
            : sender is Command { } command && command.Name == DefaultCommand.Name ? NotificationKind.Home
            : null;
        var owner = _TaskDialogOwner;
        TaskDialog.Close(kind is { } closing ? TaskDialogResultMapping.ToDialogResult(closing) : eTaskDialogResult.Custom1);
        if (kind is { } page)
            LinkLauncher.OpenKind(page, sender: owner);
    }
}
