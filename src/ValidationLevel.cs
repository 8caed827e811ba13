/// <summary>
/// Where a position stands in a sequence (<see cref="TrackedCollection{T0}.Position"/>).
/// </summary>
[Flags]
public enum ValidationLevel
{
    None = 0,
}
