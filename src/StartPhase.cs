public enum StartPhase
{
    None,
    Interactive,
    Windowed,
    Background,
}
