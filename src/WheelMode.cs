/// <summary>
/// How an <see cref="AffixNumericUpDown"/> takes the mouse wheel: only while the pointer is over it (Default),
/// always (Unused: the wheel is left alone), or never (Always: the wheel is always swallowed).
/// </summary>
public enum WheelMode
{
    Default,
    Unused,
    Always,
}
