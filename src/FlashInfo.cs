using System;

/// <summary>FLASHWINFO of FlashWindowEx: size, window, flags, count and timeout.</summary>
public struct FlashInfo
{
    public uint xdh;
    public nint xdi;
    public FlashFlags xdj;
    public uint xdk;
    public uint xdl;
}

/// <summary>The FLASHW_* flags of FlashWindowEx.</summary>
[Flags]
public enum FlashFlags : uint
{
    Tray = 2,
    TimerNoFG = 12,
}
