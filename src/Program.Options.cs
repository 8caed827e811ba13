using System;

/// <summary>メッセージに応じて状態の復元またはバックアップを処理します。</summary>
public class MessageHandler : AsyncResolver
{
    public MessageHandler(string source = null) : base(source)
    {
    }

    /// <summary>メッセージを処理します。</summary>
    /// <param name="kind">処理するメッセージの種類。</param>
    /// <param name="isImmediate">値 true は処理の最後にメイン画面の更新を再開します。</param>
    /// <returns>値 true は状態を反映したことを示します。</returns>
    public override bool HandleCommand(MessageKind kind, bool isImmediate)
    {
        if (kind == MessageKind.Refresh)
        {
            AppHost.MainWindow?.Refresh();
            return true;
        }

        bool isRestore = MessageClassifier.IsRestore(kind);
        ConfirmDialog.DialogMode mode = isRestore ? ConfirmDialog.DialogMode.Restore : ConfirmDialog.DialogMode.Backup;

        if (TextUtil.HasText(SourcePath))
        {
            if (kind == MessageKind.None || kind == MessageKind.Open)
            {
                try
                {
                    RequestContext2 context = new RequestContext2(SourcePath, ConfigReader.Read(Host.Settings));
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
                mode = ConfirmDialog.DialogMode.Retry;
            }
        }

        ActionKind pendingKind = isRestore ? ActionKind.Restore : ActionKind.Backup;
        AppHost.MainWindow?.BeginDialog();

        LoadResult result;
        ConfirmDialog.DialogOutcome outcome = ShowResultDialog(mode, out result);
        if (result != null && result.IsSuccess && (outcome & ConfirmDialog.DialogOutcome.Success) != 0)
        {
            ApplyResult(result);
            AppHost.MainWindow?.EndDialog();
            return true;
        }
        if ((outcome & ConfirmDialog.DialogOutcome.Cancel) == 0)
        {
            Scheduler.Default.Post(() => ActionRunner.Run(pendingKind, "", "", null, "", null, ActionPriority.Background), false);
        }
        if (isImmediate)
        {
            AppHost.MainWindow?.EndDialog();
        }
        return false;
    }

    private void ApplyResult(LoadResult result)
    {
        if (result == null || !result.IsSuccess)
        {
            return;
        }
        RequestContext2 context = result.Context;
        ActionRequest request = new ActionRequest(CacheTimestamp.Create(context.Key, DateConverter.ToKind(result.Header.Timestamp, DateTimeKind.Utc), 0), context, RequestFlags.Apply);
        Host.Dispatch(request, MessageKind.Refresh, null);
    }

    private ConfirmDialog.DialogOutcome ShowResultDialog(ConfirmDialog.DialogMode mode, out LoadResult result)
    {
        result = null;

        using (ConfirmDialog dialog = new ConfirmDialog(this, mode, null))
        {
            dialog.ShowDialog();
            result = dialog.Result;
            return dialog.Outcome;
        }
    }
}
