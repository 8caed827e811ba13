public enum AccessFlags : int
{
    None = 0,
    Default = None,
    Read = 1,
    Write = 2,
    Execute = 4,
    Delete = 8,
    Create = 16,
    Append = 32,
    Share = 64,
    Lock = 128,
    Hidden = 256,
    Archive = 512,
    Mutate = 60,
    All = 963,
}
