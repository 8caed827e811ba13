/// <summary>
/// The icon and level of a message dialog (values of MessageBoxIcon).
/// </summary>
public enum DialogKind
{
    Stop = 16,
    Error = Stop,
    Question = 32,
    Exclamation = 48,
    Warning = Exclamation,
    Information = 64,
}
