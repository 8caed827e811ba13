/*
 * Handles a connection-state message in one of three ways: refreshing the main window, silently
 * loading stored state from SourcePath, or asking the user through a ConfirmDialog. Accepts tries
 * the silent load first, but only when a source path exists and the state is None or Empty; if
 * that load fails, the dialog opens in Retry mode instead. A successful result from either route
 * goes through ApplyResult, which reinitializes Host with an Active subscription. Top-most
 * behavior of the magnifier window is suspended before the dialog and resumed on success, or on
 * failure only when isImmediate is true.
 */
using System;

/// <summary>メッセージに応じて状態の復元またはバックアップを処理します。</summary>
public class DialogCommandHandler : CachedLicenseCheck
{
    public DialogCommandHandler(string source = null) : base(source)
    {
    }

    /// <summary>メッセージを処理します。</summary>
    /// <param name="kind">処理するメッセージの種類。</param>
    /// <param name="isImmediate">値 true は処理の最後にメイン画面の更新を再開します。</param>
    /// <returns>値 true は状態を反映したことを示します。</returns>
    public override bool Accepts(ConnectionState kind, bool isImmediate)
    {
        // An Active state is already applied, so the method only refreshes and reports success
        // without opening any dialog.
        if (kind == ConnectionState.Active)
        {
            Engine.Host?.MainWindow?.Refresh();
            return true;
        }

        // This restore-or-backup decision picks both the initial dialog mode and the notification
        // kind opened after an unsuccessful dialog.
        bool isRestore = MessageClassifier.IsRestore(kind);
        ConfirmDialog.DialogMode mode = isRestore ? ConfirmDialog.DialogMode.Restore : ConfirmDialog.DialogMode.Backup;

        if (TextUtil.HasText(SourcePath))
        {
            // The silent load runs only for None or Empty; any other state goes straight to the
            // dialog in Restore or Backup mode.
            if (kind == ConnectionState.None || kind == ConnectionState.Empty)
            {
                try
                {
                    TicketCode context = new TicketCode(SourcePath, UShortConverter.ToInt(Host.Protocol));
                    LoadResult loaded = ResolveWithRetry(context);
                    if (loaded != null && loaded.IsSuccess)
                    {
                        ApplyResult(loaded);
                        return true;
                    }
                }
                catch
                {
                }
                // Reached when the load returned null, reported failure or threw, since the empty
                // catch lets every exception fall through here.
                mode = ConfirmDialog.DialogMode.Retry;
            }
        }

        NotificationKind pendingKind = isRestore ? NotificationKind.Registered : NotificationKind.Purchase;
        (Engine.Host?.MainWindow as MagnifierForm)?.SuspendTopMost();

        LoadResult result;
        ConfirmDialog.DialogOutcome outcome = ShowResultDialog(mode, out result);
        // Success needs both a successful result and the Success bit in the outcome, which is
        // tested as a bitwise flag set.
        if (result != null && result.IsSuccess && (outcome & ConfirmDialog.DialogOutcome.Success) != 0)
        {
            ApplyResult(result);
            (Engine.Host?.MainWindow as MagnifierForm)?.ResumeTopMost();
            return true;
        }
        // Unless the user cancelled, opening the link is posted to the UI dispatcher rather than
        // run inline.
        if ((outcome & ConfirmDialog.DialogOutcome.Cancel) == 0)
        {
            Engine.UiDispatcher.Post(() => LinkLauncher.OpenKind(pendingKind, Decoder2.Decode(""), Decoder2.Decode(""), null, Decoder2.Decode(""), null, Permission.External), false);
        }
        // When isImmediate is false, top-most behavior stays suspended after a failure.
        if (isImmediate)
        {
            (Engine.Host?.MainWindow as MagnifierForm)?.ResumeTopMost();
        }
        return false;
    }

    private void ApplyResult(LoadResult result)
    {
        if (result == null || !result.IsSuccess)
        {
            return;
        }
        TicketCode context = result.Context;
        // The subscription's date is derived from the context's schedule and the result's
        // timestamp, and it is marked as Licensed.
        Subscription request = new Subscription(DateOffset.ForStamp(context.Schedule, result.Timestamp, 0), context, Phase3.Licensed);
        Host.Initialize(request, ConnectionState.Active, null);
    }

    private ConfirmDialog.DialogOutcome ShowResultDialog(ConfirmDialog.DialogMode mode, out LoadResult result)
    {
        result = null;

        // Result and Outcome are read inside the using block, before the dialog is disposed.
        using (ConfirmDialog dialog = new ConfirmDialog(this, mode, null))
        {
            dialog.ShowDialog();
            result = dialog.Result;
            return dialog.Outcome;
        }
    }
}
