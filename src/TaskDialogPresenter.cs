/*
 * Shows modal task dialogs through the DotNetBar TaskDialog and reports whether one is open to the
 * toggle, focus and refresh interfaces the class implements. Each command property is built with
 * an image, decoded name and text, and OnCommandExecuted as its handler. ShowTaskDialog is the
 * main path: it records the owner and sets IsDialog, shows the dialog, maps the result into a
 * TaggedValue2, then clears the recorded state. IsDialogOpen and the interface members read that
 * same IsDialog flag, and the IsDialogOpen setter can open or close a dialog.
 */
using AppGlobals = AppContextInfo;
using DevComponents.DotNetBar;
using System;
using System.Text.Json.Serialization;
using System.Windows.Forms;
using TaskDialog = DevComponents.DotNetBar.TaskDialog;

public abstract partial class TaskDialogPresenter : IToggleable, IFlag, IRefreshable, IRefreshStatus, IToggleable2, IBaseToggle
{
    /// <summary>
    /// There is no backing field here, so each read builds a new Command and picks its text from
    /// IsPrimary at that moment.
    /// </summary>
    protected Command DefaultCommand => new Command(OnCommandExecuted) { Image = ImageResources.Bitmap32, Name = Decoder2.Decode("ambsibwbk"), Text = BuildInfo2.CurrentInfo.IsPrimary ? Decoder2.Decode("hA@~czi=on") : Decoder2.Decode(@"if0Ax}Pzi=on") };
    /// <summary>
    /// This and the other cached commands are created on first read and stored with ??, so later
    /// reads return the same instance and keep the text computed then, such as this BuildChannel
    /// value.
    /// </summary>
    protected Command SecondaryCommand => _secondaryCommandBacking ?? (_secondaryCommandBacking = new Command(OnCommandExecuted) { Image = ImageResources.Bitmap30, Name = Decoder2.Decode("ibnsiOtGtbE"), Text = Decoder2.Decode("xtwx v") + BuildInfo2.BuildChannel + Decoder2.Decode("69<  J") });
    protected Command TertiaryCommand => _tertiaryCommandBacking ?? (_tertiaryCommandBacking = new Command(OnCommandExecuted) { Image = ImageResources.Bitmap09, Name = Decoder2.Decode("kttsiOIHtbE"), Text = Decoder2.Decode("wuCwwws4") + BuildInfo2.CurrentInfo.DisplayName + Decoder2.Decode("w=v;76>l") });
    protected Command SummaryCommand => _summaryCommandBacking ?? (_summaryCommandBacking = new Command(OnCommandExecuted) { Image = ImageResources.Bitmap31, Name = Decoder2.Decode("jVY@^?R@\\"), Text = Decoder2.Decode("vqzT;6w{zC 9==vqzT<( %3vA626TxkuSfC!=@d~\u007fv3uuqJ?L{dY%:53B A.pC>:0xxB*:A07<01p~~J4! qc&") + AppGlobals.AppState.Product.Name + Decoder2.Decode("4") + AppGlobals.AppState.Product.Name + Decoder2.Decode("54:") });
    protected Command DetailCommand => _detailCommandBacking ?? (_detailCommandBacking = new Command(OnCommandExecuted) { Image = ImageResources.Bitmap09, Name = Decoder2.Decode(""), Text = Decoder2.Decode("aVQj;{_mwRhi\b|(a>AybnsiAtiibsuh}>dV&-tj/%anowOkD*:4,+|te{AGcbiT#<}_+hp4&P)CP`~6FB/*B|B!~V~&B6:@9:A&-tj/%anowOkD!2cf [lC") + AppGlobals.AppHost.ProductName + Decoder2.Decode("") + AppGlobals.AppState.Product.Name + Decoder2.Decode("") });
    protected Command HelpCommand => _helpCommandBacking ?? (_helpCommandBacking = new Command(OnCommandExecuted) { Image = ImageResources.Bitmap15, Name = Decoder2.Decode("ibnsiAjjgmwqAttgkqt"), Text = Decoder2.Decode("<orpijx+") });
    /// <summary>
    /// Returns the backing field as it stands, with no lazy creation, unlike the commands.
    /// </summary>
    public Action FirstAction => _firstActionBacking;
    protected Command ToolCommand => _toolCommandBacking ?? (_toolCommandBacking = new Command(OnCommandExecuted) { Image = ImageResources.Bitmap15, Name = Decoder2.Decode("ibnsiKqqmAttgkqt"), Text = Decoder2.Decode("{~iHs|x") });
    public Action SecondAction => _secondActionBacking;
    protected Command ReportCommand => _reportCommandBacking ?? (_reportCommandBacking = new Command(OnCommandExecuted) { Image = ImageResources.Bitmap10, Name = Decoder2.Decode("ibnsiAjjgmwqRz\u007f"), Text = Decoder2.Decode("+yaywsj") });
    public Action ThirdAction => _thirdActionBacking;
    protected Command SaveCommand => _saveCommandBacking ?? (_saveCommandBacking = new Command(OnCommandExecuted) { Image = ImageResources.Bitmap28, Name = Decoder2.Decode("ibnsiKqqmRz\u007f"), Text = Decoder2.Decode(".jkjm'xdr#'z:i<<1") });
    protected Command LoadCommand => _loadCommandBacking ?? (_loadCommandBacking = new Command(OnCommandExecuted) { Image = ImageResources.Bitmap21, Name = Decoder2.Decode("ibnsiWdwMsbt"), Text = Decoder2.Decode(",5g8ln9l 11u/") });
    protected Command ExportCommand => _exportCommandBacking ?? (_exportCommandBacking = new Command(OnCommandExecuted) { Image = ImageResources.Bitmap29, Name = Decoder2.Decode("ibnsiOrx\u007fDRWDs&f6s!\u007fd|u"), Text = Decoder2.Decode("ibnsiOrx\u007fDRWDs&f6s%6") });
    protected Command ImportCommand => _importCommandBacking ?? (_importCommandBacking = new Command(OnCommandExecuted) { Image = ImageResources.Bitmap22, Name = Decoder2.Decode("ibnsiZ\u007f|uDRWDs&f6s%6$p|qr"), Text = Decoder2.Decode("ibnsiZ\u007f|uDRWDs&f6s!\u007fd|u=\u007f") });
    protected Command PrintCommand => _printCommandBacking ?? (_printCommandBacking = new Command(OnCommandExecuted) { Image = ImageResources.Bitmap14, Name = Decoder2.Decode("ibnsiHWAs3r#\u007f|rv$prre#}wsh"), Text = Decoder2.Decode("ibnsiHWAs3r#\u007f|rv$prre#}wsh+4466") });
    protected Command PreviewCommand => _previewCommandBacking ?? (_previewCommandBacking = new Command(OnCommandExecuted) { Image = ImageResources.Bitmap12, Name = Decoder2.Decode("jpjtWdqpqQypx~sDyz{twvob"), Text = Decoder2.Decode("jpjtWfrrvcb^rswkwjD~{rs") });
    protected Command ConfirmCommand => _confirmCommandBacking ?? (_confirmCommandBacking = new Command(OnCommandExecuted) { Image = ImageResources.Bitmap35, Name = Decoder2.Decode("a}u[fk]xk"), Text = Decoder2.Decode("+&k|.'") + AppGlobals.AppHost.ProductName + Decoder2.Decode("+.\"*'-\u007f\u007f+(:=") });
    protected Command CancelCommand => _cancelCommandBacking ?? (_cancelCommandBacking = new Command(OnCommandExecuted) { Image = ImageResources.Bitmap17, Name = Decoder2.Decode("ccxk{wXqqj"), Text = Decoder2.Decode("cc*VfQhawox") });
    protected Command RetryCommand => _retryCommandBacking ?? (_retryCommandBacking = new Command(OnCommandExecuted) { Image = ImageResources.Bitmap11, Name = Decoder2.Decode("kbpqqjm[l{v\\}j_qzx{uy"), Text = Decoder2.Decode("yz[ruyuroo]smvz\\l{P\u007fuwRo{pm") });

    protected TaskDialogPresenter()
    {
    }

    protected TaggedValue2<object> ShowTaskDialog(TaskDialogInfo config, IWin32Window? owner = null, string? parentFormName = null)
    {
        // IsDialog stays true for the whole modal call, so IsDialogOpen and IToggleable2.IsEnabled
        // report true while the dialog is up.
        IsDialog = true;
        // With no owner given, the application's main window parents the dialog.
        _TaskDialogOwner = owner ?? AppGlobals.AppHost.MainWindow;
        _TaskDialogHostFormName = parentFormName;
        eTaskDialogBackgroundColor bgColor = AppGlobals.AppHost.IsDesignMode ? eTaskDialogBackgroundColor.DarkBlue : eTaskDialogBackgroundColor.Default;
        // The colour is written into the caller's config object, so the caller sees it changed
        // after the call.
        config.DialogColor = bgColor;

        // Only a Form owner that was TopMost is changed. Any other owner gives false, and nothing
        // is changed or restored.
        bool wasTopMost = (_TaskDialogOwner as Form)?.TopMost ?? false;
        // TopMost is cleared for the modal call and set again afterward. Exceptions from either
        // step are ignored, so the dialog is still shown.
        try { if (wasTopMost) { ((Form)_TaskDialogOwner).TopMost = false; } } catch { }
        // Blocks until the dialog closes. CloseTaskDialog, or setting IsDialogOpen to false, ends
        // it with eTaskDialogResult.None.
        eTaskDialogResult res = TaskDialog.Show(_TaskDialogOwner, config);
        try { if (wasTopMost) { ((Form)_TaskDialogOwner).TopMost = true; } } catch { }

        NotificationKind? kind = TaskDialogResultMapping.FromDialogResult(res);
        // When the mapping yields a kind, the value is that kind tagged Completed. Otherwise
        // ToDialogAction converts the raw result, given Failed and None as its outcomes, and the
        // tag is null.
        var __ret_cache = kind.HasValue ? new TaggedValue2<object>(kind.Value, DialogOutcome.Completed) : new TaggedValue2<object>(DialogHelpers.ToDialogAction(res, DialogOutcome.Failed, DialogOutcome.None), null);
        // Clearing the state after the call makes IsDialogOpen read false again and releases the
        // owner reference.
        _TaskDialogHostFormName = null;
        _TaskDialogOwner = null;
        IsDialog = false;

        return __ret_cache;
    }

    void IRefreshable.Refresh()
    {
    }

    public void CloseTaskDialog()
    {
        // The static Close acts on whichever dialog TaskDialog is showing, not on one held by this
        // instance.
        TaskDialog.Close(eTaskDialogResult.None);
    }

    bool IRefreshStatus.IsRefreshable => false;
    bool IRefreshStatus.CanRefresh => false;
    /// <summary>
    /// Reports whether a dialog is open. Writes are accepted and ignored.
    /// </summary>
    bool IToggleable2.IsEnabled
    {
        get => IsDialog;
        set { }
    }

    bool IFocusTarget.IsFocused => IsDialog;

    /// <summary>
    /// System.Text.Json uses this name for the property. Because the setter has side effects,
    /// deserializing true while no dialog is open runs _demoTaskDialogInfo.
    /// </summary>
    [JsonPropertyName("adawnImkySrudSdmgb")]
    public bool IsDialogOpen
    {
        get => IsDialog;
        set
        {
            // Writing true while closed calls _demoTaskDialogInfo, and writing false while open
            // closes with None. Writing the current state does nothing.
            if (value && !IsDialog)
            {
                _demoTaskDialogInfo();
                return;
            }
            if (!value && IsDialog)
            {
                TaskDialog.Close(eTaskDialogResult.None);
            }
        }
    }
}
