/// <summary>
/// How far the host starts: not at all, with a user interface, with its main window, or in the background.
/// </summary>
public enum StartPhase
{
    None,
    Interactive,
    Windowed,
    Background,
}
