using System;

/// <summary>
/// The buttons of a message; the icon names stand for a message with an OK button.
/// </summary>
[System.Flags]
public enum DialogIcon
{
    Ok = 1,
    OK = Ok,
    Yes = 2,
    No = 4,
    Cancel = 8,
    Retry = 16,
    Ignore = 32,
    Continue = 64,
    Abort = 128,
    Help = 256,
    Close = 512,
    CancelButtonVisible = 1024,
    RetryButtonEnabled = 2048,
    YesButtonVisible = 4096,
    Information = Ok,
    Warning = Ok,
    Error = Ok,
    OkCancel = Ok | Cancel,
    YesNo = Yes | No,
    YesNoCancel = Yes | No | Cancel,
    RetryCancel = Retry | Cancel,
    AbortRetryIgnore = Abort | Retry | Ignore,
    CancelTryContinue = Cancel | Retry | Continue,
}
