using System;

/// <summary>
/// The buttons a message dialog shows (mapped to MessageBoxButtons and task dialog buttons by DialogResultMapper);
/// Information and Error stand for a dialog that only acknowledges, with an OK button.
/// </summary>
[Flags]
public enum DialogIcon
{
    Ok = 1 << 0,
    OK = Ok,
    Yes = 1 << 1,
    No = 1 << 2,
    Cancel = 1 << 3,
    Retry = 1 << 4,
    Close = 1 << 5,
    Abort = 1 << 6,
    Ignore = 1 << 7,
    Continue = 1 << 8,
    Help = 1 << 9,
    CancelButtonVisible = 1 << 10,
    RetryButtonEnabled = 1 << 11,
    YesButtonVisible = 1 << 12,
    OkCancel = Ok | Cancel,
    YesNo = Yes | No,
    YesNoCancel = Yes | No | Cancel,
    RetryCancel = Retry | Cancel,
    AbortRetryIgnore = Abort | Retry | Ignore,
    CancelTryContinue = Cancel | Retry | Continue,
    Information = Ok,
    Error = Ok,
}
