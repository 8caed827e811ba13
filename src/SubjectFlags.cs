/// <summary>
/// The options (low byte) and the state (completed, failed, disposed) of a <see cref="SubjectBase{T}"/>.
/// </summary>
[Flags]
public enum SubjectFlags
{
    None = 0,
    DistinctValues = 1 << 0,
    NotifyOnDispose = 1 << 1,
    OptionsMask = 0xFF,
    Completed = 1 << 8,
    Failed = 1 << 9,
    Disposed = 1 << 10,
    StateMask = 0xFF00,
}
