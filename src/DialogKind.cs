/// <summary>
/// The icon and level of a message; the values are those of <see cref="System.Windows.Forms.MessageBoxIcon"/>.
/// </summary>
public enum DialogKind
{
    Information = 64,
    Warning = 48,
    Exclamation = 48,
    Error = 16,
    Stop = 16,
    Question = 32,
    YesNo = 4,
}
