/*
 * Translates between the WinForms dialog enums and this program's DialogOutcome, DialogIcon and
 * DialogKind. Show puts a ValidationMessage in a MessageBox, with Text as body, Prefix as caption,
 * Category choosing the buttons and Level choosing the icon, then maps the clicked result back.
 * The task-dialog builders tag each button with its DialogOutcome, which is how the clicked button
 * is turned back into an outcome later.
 */
using System;

using System.Windows.Forms;

using static System.Windows.Forms.DialogResult;
using static System.Windows.Forms.MessageBoxButtons;
using static System.Windows.Forms.MessageBoxIcon;

/// <see cref="MessageBox.Show(IWin32Window?, string?, string?, MessageBoxButtons, MessageBoxIcon, MessageBoxDefaultButton, MessageBoxOptions, string?, HelpNavigator, object?)"/>
public static class DialogResultMapper {
    public static DialogOutcome Show(ValidationMessage message, IWin32Window? owner=null)
        =>ToMessageResult(MessageBox.Show(owner:owner, text:message.Text, caption:message.Prefix, ToMessageBoxButtons(message.Category), ToMessageBoxIcon(message.Level)));
    /// <summary>
    /// TryAgain folds into Retry and Continue into Other; None and any unlisted value fall to
    /// DialogOutcome's default. The mapping is therefore not a strict inverse of ToDialogResult:
    /// Retry goes back to Retry, never TryAgain.
    /// </summary>
    public static DialogOutcome ToMessageResult(DialogResult result)=> result switch {
        DialogResult.OK=>DialogOutcome.OK,
        Cancel	        =>DialogOutcome.Cancel,
        Abort	        =>DialogOutcome.Abort,
        Retry	        =>DialogOutcome.Retry,
        Ignore	        =>DialogOutcome.Ignore,
        Yes	            =>DialogOutcome.Yes,
        No	            =>DialogOutcome.No,
        TryAgain      =>DialogOutcome.Retry,
        Continue      =>DialogOutcome.Other,
        _=>default
    };
    /// <summary>
    /// Other maps to Continue; any outcome without a case, such as Help, becomes DialogResult's
    /// default.
    /// </summary>
    public static DialogResult ToDialogResult(DialogOutcome outcome)=> outcome switch {
        DialogOutcome.OK       =>DialogResult.OK,
        DialogOutcome.Cancel   =>System.Windows.Forms.DialogResult.Cancel,
        DialogOutcome.Abort    =>System.Windows.Forms.DialogResult.Abort,
        DialogOutcome.Retry    =>System.Windows.Forms.DialogResult.Retry,
        DialogOutcome.Ignore   =>System.Windows.Forms.DialogResult.Ignore,
        DialogOutcome.Yes      =>System.Windows.Forms.DialogResult.Yes,
        DialogOutcome.No       =>System.Windows.Forms.DialogResult.No,
        DialogOutcome.Other    =>Continue,
        _            =>default
    };
    /// <summary>
    /// Here DialogIcon picks one whole button set. Any value outside the seven listed throws
    /// ArgumentException, whereas ToTaskDialogButtons accepts any combination of flags.
    /// </summary>
    public static MessageBoxButtons ToMessageBoxButtons(DialogIcon buttons)=> buttons switch {
        DialogIcon.OK	            =>MessageBoxButtons.OK,
        DialogIcon.AbortRetryIgnore=>AbortRetryIgnore,
        DialogIcon.RetryCancel	    =>RetryCancel,
        DialogIcon.YesNo	        =>YesNo,
        DialogIcon.YesNoCancel	    =>YesNoCancel,
        DialogIcon.CancelTryContinue=>CancelTryContinue,
        DialogIcon.OkCancel	    =>OKCancel,
        _                   =>                throw new ArgumentException()
    };
    /// <summary>
    /// Exclamation shows the warning icon and Stop the error icon; unknown kinds show no icon
    /// rather than throwing.
    /// </summary>
    public static MessageBoxIcon ToMessageBoxIcon(DialogKind kind)=> kind switch {
        DialogKind.Information		=>Information,
        DialogKind.Exclamation		=>Warning,
        DialogKind.Stop		    =>Error,
        DialogKind.Question		    =>Question,
        _					=>MessageBoxIcon.None,
    };
    /// <summary>
    /// TaskDialogIcon has no Question member, so the system question icon is wrapped in a new
    /// TaskDialogIcon on every call.
    /// </summary>
    public static TaskDialogIcon ToTaskDialogIcon(DialogKind kind) =>kind switch{
        DialogKind.Information    =>TaskDialogIcon.Information,
        DialogKind.Exclamation	=>TaskDialogIcon.Warning,
        DialogKind.Stop		=>TaskDialogIcon.Error,
        DialogKind.Question		=>new TaskDialogIcon(System.Drawing.SystemIcons.Question),
        _=>TaskDialogIcon.None
    };
    /// <summary>
    /// Each flag is tested on its own, and the order of the tests fixes the button order: OK, Yes,
    /// No, Cancel, Retry, Ignore, Continue, Abort, then Help.
    /// </summary>
    public static TaskDialogButtonCollection ToTaskDialogButtons(DialogIcon buttons){
        var collection=new TaskDialogButtonCollection();
        if(buttons.HasFlag(DialogIcon.OK))collection.Add(SetButtonResult(TaskDialogButton.OK, DialogOutcome.OK));
        if(buttons.HasFlag(DialogIcon.Yes))collection.Add(SetButtonResult(TaskDialogButton.Yes, DialogOutcome.Yes));
        if(buttons.HasFlag(DialogIcon.No))collection.Add(SetButtonResult(TaskDialogButton.No, DialogOutcome.No));
        if(buttons.HasFlag(DialogIcon.Cancel))collection.Add(SetButtonResult(TaskDialogButton.Cancel, DialogOutcome.Cancel));
        if(buttons.HasFlag(DialogIcon.Retry))collection.Add(SetButtonResult(TaskDialogButton.Retry, DialogOutcome.Retry));
        if(buttons.HasFlag(DialogIcon.Ignore))collection.Add(SetButtonResult(TaskDialogButton.Ignore, DialogOutcome.Ignore));
        if(buttons.HasFlag(DialogIcon.Continue))collection.Add(SetButtonResult(TaskDialogButton.Continue, DialogOutcome.Other));
        if(buttons.HasFlag(DialogIcon.Abort)) collection.Add(SetButtonResult(TaskDialogButton.Abort, DialogOutcome.Abort));
        // Help is a custom button, built enabled and allowed to close the dialog, and tagged with
        // DialogOutcome.Help.
        if(buttons.HasFlag(DialogIcon.Help))collection.Add(new TaskDialogButton(Decoder2.Decode(""), true,true){Tag= DialogOutcome.Help});
        return collection;
    }
    /// <summary>
    /// Returns the same button it was given, so tagging can be done inline inside Add.
    /// </summary>
    internal static TaskDialogButton SetButtonResult(TaskDialogButton button,DialogOutcome outcome) {
        button.Tag=outcome;return button;
    }
}
