/// <summary>
/// The state flags of a value entry.
/// </summary>
[Flags]
public enum SwitchState
{
    None = 0,
    Touched = 1,
}
