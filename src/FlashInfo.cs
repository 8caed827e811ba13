using System;

/// <summary>FLASHWINFO of FlashWindowEx: size, window, flags, count and timeout.</summary>
public struct FlashInfo
{
    public uint StructSize;
    public nint WindowHandle;
    public FlashFlags Flags;
    public uint Count;
    public uint Timeout;
}

/// <summary>The FLASHW_* flags of FlashWindowEx.</summary>
[Flags]
public enum FlashFlags : uint
{
    Tray = 2,
    TimerNoFG = 12,
}
