/// <summary>
/// The answer of a dialog (src/Line.cs).
/// </summary>
public enum DialogOutcome
{
    None = 0,
}
