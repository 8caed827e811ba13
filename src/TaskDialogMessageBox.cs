/*
 * Shows a ValidationMessage as a WinForms TaskDialog and returns the DialogOutcome tagged on the
 * button that closed it. ShowCore builds the page: caption, heading, text, icon and buttons from
 * Value5, with an expander when Detail has text. It then picks a default button from the notice,
 * can add a verification check box, and reports the box's state through the verify reference. The
 * defaultButton field hands ShowCore's chosen button to GetDefaultResult while the dialog is open.
 */
using System.Linq;
using System.Windows.Forms;

/// <inheritdoc cref="ComponentBase3"/>
public class TaskDialogMessageBox:ComponentBase3 {
    /// <summary>
    /// Set during ShowCore and cleared before it returns, so only a GetDefaultResult call made
    /// while the dialog is showing can click it.
    /// </summary>
    TaskDialogButton? defaultButton;
	public TaskDialogMessageBox(ValidationMessage message, AppSettings2? source=null, IWin32Window?owner=null, Notice notice=default, BindingOptions options=default) : base(message, source, owner, notice, options){}
    protected override DialogOutcome ShowCore(object? owner, Notice notice, BindingOptions options, ref bool verify){
        var page=new TaskDialogPage {
            Caption=Value5.Hint,
            Heading=Value5.Prefix,
            Text=Value5.Text,
            Icon=DialogResultMapper.ToTaskDialogIcon(Value5.Level),
            Buttons=DialogResultMapper.ToTaskDialogButtons(Value5.Category),
            AllowCancel=IsRequired,
            AllowMinimize=EnumHelpers.klm(options, BindingOptions.AllowMinimize),
            SizeToContent=EnumHelpers.klm(options, BindingOptions.HeightAndWidthToContent),
        };
        if(StringHelpers.HasText(Value5.Detail)) page.Expander=new TaskDialogExpander (Value5.Detail){
            CollapsedButtonText=Decoder2.Decode(""),
            Position=TaskDialogExpanderPosition.AfterText,
        };
        // A notice equal to that of DialogOutcome.None means no preference; otherwise the first
        // button whose tagged outcome gives an equal notice becomes the default.
        if(Notice.NotEquals(notice, Notice.FromLevel(DialogOutcome.None))) {
            foreach (var button in page.Buttons) {
                if(button.Tag is DialogOutcome outcome && Notice.AreEqual(notice, Notice.FromLevel(outcome))) {
                    defaultButton=button;
                    break;
                }
            }
        }
        // With no match the first button is still remembered for GetDefaultResult, but
        // page.DefaultButton is left unset.
        if(defaultButton is null)
            defaultButton=page.Buttons.FirstOrDefault();
        else
            page.DefaultButton=defaultButton;
        TaskDialogVerificationCheckBox? verification=null;
        if(verify){
            // The label text depends on whether the page has more than one button; the box starts
            // unchecked.
            verification=new TaskDialogVerificationCheckBox(page.Buttons.Count>1?
                Decoder2.Decode(""):
                Decoder2.Decode(""),false);
            page.Verification=verification;
        }
        var location=EnumHelpers.klm(options, BindingOptions.CenterScreen)? TaskDialogStartupLocation.CenterScreen :
            TaskDialogStartupLocation.CenterOwner;
        var ownerWindow=owner as IWin32Window;
        // The clicked button's Tag gives the result; a button with no DialogOutcome tag yields
        // None.
        var result=(((ownerWindow is not null)?
            TaskDialog.ShowDialog(ownerWindow,page, location):
            TaskDialog.ShowDialog(page, location)).Tag as DialogOutcome?) ?? DialogOutcome.None;
        // Verification was created whenever verify was true, so the null-forgiving read holds;
        // otherwise verify stays false.
        verify=verify&&verification!.Checked;
        defaultButton=null;
        return result;
    }
    protected override DialogOutcome GetDefaultResult(){
        // Without a remembered button the level of Status is returned. Otherwise that button is
        // clicked in code and its tag is returned, with the Status level as fallback.
        if(defaultButton is null)return Notice.GetLevel(Status);
        defaultButton.PerformClick();return (defaultButton.Tag as DialogOutcome?) ?? Notice.GetLevel(Status);
    }
}
