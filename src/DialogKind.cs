/// <summary>
/// The icon and level of a message dialog (values of MessageBoxIcon).
/// </summary>
public enum DialogKind
{
    Error = 16,
    Warning = 48,
    Information = 64,
}
