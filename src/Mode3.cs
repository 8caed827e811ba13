/// <summary>
/// Three name sets reuse 0, 1 and 2, so ToString may return any of the aliases.
/// </summary>
public enum Mode3 : byte {
    Off = 0,
    Read = 1,
    Write = 2,
    Number = 1,
    Progress = 2,
    NotInitialized = 0,
    Disposing = 1,
    Disposed = 2,
}
