/*
 * Builds the presenter's toolbar and menu commands and shows a task dialog for it. Every command
 * sends execution to OnCommandExecuted, so a single handler receives them all. ShowTaskDialog sets
 * _isShowing, _owner and _dialogKey for the length of the call. The enable, focus and visibility
 * members read _isShowing to report whether a dialog is open, and setting IsVisible opens or
 * closes the dialog based on that same flag.
 */
using System;

using DevComponents.DotNetBar;

public abstract partial class TaskDialogPresenter : IDialogOwner, IDialogContent, IRefreshable, IRefreshState, IEnablable, IClosable
{
#region Commands
    #region ColorPicker
    /// <summary>
    /// Unlike the other commands, this one has no backing field, so each read builds a new Command
    /// instance, and two reads never return the same object.
    /// </summary>
    protected Command          DefaultCommand => new Command(OnCommandExecuted)          {
        Image = Images.Copy        ,
        Name  = "cmd_copy_output",
        Text  = AppInfo.Locale.IsChinese ? "復制"  : "Copy" ,
    };
    /// <summary>
    /// Created on first read and cached in _copyCommand, so every later read returns the same
    /// instance; the commands below follow this lazy pattern, each with its own field.
    /// </summary>
    protected Command CopyCommand => _copyCommand ??= new Command(OnCommandExecuted) {
        Image = Images.Chart       ,
        Name  = "cmd_chart_visible" ,
        Text  = "顯示" + AppInfo.ChartTitle +"圖表",
    };
    protected Command PasteCommand => _pasteCommand ??= new Command(OnCommandExecuted) {
        Image = Images.Update          ,
        Name  = "cmd_cp_update"    ,
        Text  = "更新" + AppInfo.Locale.ComponentName + "",
    };
    /// <summary>
    /// The text is built once, on first read, so later changes to the reset hint do not show in the
    /// caption of the cached command.
    /// </summary>
    protected Command DetailsCommand => _detailsCommand ??= new Command(OnCommandExecuted) {
        Image = Images.ChartReset ,
        Name  = "cmd_chart_reset"    ,
        Text  = $"恢復 {Product.Options.ResetInfo.Hint} 圖表顏色{@"\n"}( {Product.Options.ResetInfo.Hint} )",
    };

    /// <summary>
    /// Product.Current.Name and the hint are captured when the command is first read and stay fixed
    /// afterwards.
    /// </summary>
    protected Command ReportCommand => _reportCommand ??= new Command(OnCommandExecuted) {
        Image = Images.Update ,
        Name  = "cmd_reset_options"    ,
        Text  = $"還原 {Product.Current.Name} 預設值{@"\n"}( {Product.Options.ResetInfo.Hint} )",
    };

    protected Command HelpCommand => _helpCommand ??= new Command(OnCommandExecuted) {
        Image = Images.History ,
        Name  = "cmd_picker_history",
        Text  = "取色歷史紀錄",
    };
    public  Action          ConfirmAction => _confirmAction;
    protected Command CancelCommand => _cancelCommand ??= new Command(OnCommandExecuted) {
        Image = Images.History ,
        Name  = "cmd_picker_history",
        Text  = "取色歷史紀錄",
    };
    public  Action          DismissAction => _dismissAction;
    protected Command RetryCommand => _retryCommand ??= new Command(OnCommandExecuted) {
        Image = Images.Save ,
        Name  = "cmd_picker_save",
        Text  = "儲存顏色設定檔",
    };
    public  Action          ContinueAction => _continueAction;
    protected Command SaveCommand => _saveCommand ??= new Command(OnCommandExecuted) {
        Image = Images.More ,
        Name  = "cmd_more",
        Text  = "附加功能",
    };
    protected Command OpenCommand => _openCommand ??= new Command(OnCommandExecuted) {
        Image = Images.Refresh ,
        Name  = "cmd_refresh",
        Text  = "重新整理",
    };
    protected Command ExportCommand => _exportCommand ??= new Command(OnCommandExecuted) {
        Image = Images.RefreshRoot ,
        Name  = "cmd_refresh_root",
        Text  = "重新整理",
    };
    protected Command PrintCommand => _printCommand ??= new Command(OnCommandExecuted) {
        Image = Images.Regenerate    ,
        Name  = "cmd_refresh_code",
        Text  = "重新產生",
    };
    protected Command SettingsCommand => _settingsCommand ??= new Command(OnCommandExecuted) {
        Image = Images.Export    ,
        Name  = "cmd_update_code",
        Text  = "重新輸出",
    };
    protected Command RefreshCommand => _refreshCommand ??= new Command(OnCommandExecuted) {
        Image = Images.CopyGroup   ,
        Name  = "cmd_copy_gp",
        Text  = "複製",
    };
    protected Command AboutCommand => _aboutCommand ??= new Command(OnCommandExecuted) {
        Image = Images.ResetUser          ,
        Name  = "cmd_reset_uinfo"  ,
        Text  = $"重置 {Product.Current.Name} 設定{@"\n"}( 刪除使用者設定檔 )",
    };
    protected Command UndoCommand => _undoCommand ??= new Command(OnCommandExecuted) {
        Image = Images.Tools     ,
        Name  = "cmd_menu_tools",
        Text  = "工具箱",
    };
    protected Command RedoCommand => _redoCommand ??= new Command(OnCommandExecuted) {
        Image = Images.Restart       ,
        Name  = "cmd_restart"   ,
        Text  = "重新啟動",
    };
    #endregion
#endregion

#region Actions/Handlers
    /// <summary>
    /// Shows info over owner, using the main window when owner is null, and sets the background to
    /// dark blue under the dark theme. If ResultMapper maps the dialog result to an action kind,
    /// the call returns a succeeded result carrying that kind. Otherwise it returns a result that
    /// ResultFactory builds from the raw dialog result, with a null value.
    /// </summary>
    protected CallResult<object> ShowTaskDialog(TaskDialogInfo info, System.Windows.Forms.IWin32Window owner = null, string key = null)
    {
        _isShowing                               = true;
        _owner                                   = owner ?? Product.Current.MainWindow;
        _dialogKey                               = key;
        eTaskDialogBackgroundColor color         = Product.Current.IsDarkTheme ? eTaskDialogBackgroundColor.DarkBlue : eTaskDialogBackgroundColor.Default;
        info.DialogColor                         = color;
        // Returns only when the dialog closes, so _isShowing stays true while it is open, and
        // IsVisible and IsEnabled report it as shown.
        eTaskDialogResult dialogResult           = TaskDialog.Show(_owner, info);

        ActionKind? action = ResultMapper.ToActionKind(dialogResult);
        var result = action.HasValue ? new CallResult<object>(action.Value, CallStatus.Succeeded) : new CallResult<object>(ResultFactory.FromDialogResult(dialogResult, CallStatus.Failed, CallStatus.None), null);

        // Cleared after the dialog returns, so a later call starts with no leftover owner or key,
        // and IsVisible reads false again.
        _dialogKey = null;
        _owner     = null;
        _isShowing = false;

        return result;
    }
    void IRefreshable.Refresh() { }
    /// <summary>
    /// Closes the shown task dialog with a None result, which ShowTaskDialog then maps like any
    /// other result.
    /// </summary>
    public void Close() => TaskDialog.Close(eTaskDialogResult.None);
    bool IRefreshState.IsRefreshable        => false;
    bool IRefreshState.CanRefresh           => false;
    /// <summary>
    /// The setter ignores its value, so enablement depends only on whether a dialog is showing.
    /// </summary>
    bool IEnablable.IsEnabled { get => _isShowing; set { } }
    bool IFocusable.IsFocused           => _isShowing;

    /// <summary>
    /// Setting true while hidden opens the default dialog through ShowDefault. Setting false while
    /// a dialog is showing closes it with a None result. Setting the value the property already has
    /// does nothing.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName(Localizer.Keys.Visible)]
    public   bool            IsVisible { get => _isShowing; set { if (value && !_isShowing) ShowDefault(); else if (!value && _isShowing) TaskDialog.Close(eTaskDialogResult.None); } }
#endregion
}
