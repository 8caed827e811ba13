/// <summary>
/// Defines a channel direction.
/// </summary>
public enum Channel4 : byte
{
    Input = 0,

    Output = 1,

    Both = 2,

    Base = 3,

    Restricted = 4,
}
