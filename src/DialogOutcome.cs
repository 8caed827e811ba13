/// <summary>
/// The answer of a dialog. The first values are those of <see cref="System.Windows.Forms.DialogResult"/>;
/// <see cref="OK"/> is the other version's name of <see cref="Ok"/>.
/// </summary>
public enum DialogOutcome
{
    None = 0,
    Ok = 1,
    OK = Ok,
    Cancel = 2,
    Abort = 3,
    Retry = 4,
    Ignore = 5,
    Yes = 6,
    No = 7,
    Close = 8,
    Help = 9,
    Other = 10,
    Completed = 11,
    Success = 12,
    Failed = 13,
}
