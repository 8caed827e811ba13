/// <summary>Platform flags a client reports.</summary>
[System.Flags]
public enum ChunkKind
{
    Is64BitOs = 1,
    X86Intrinsics = 2,
}
