/// <summary>How a window is drawn by the desktop.</summary>
public enum DisplayModeKind
{
    Aero,
}
