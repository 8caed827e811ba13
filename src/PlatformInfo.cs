using System;

/// <summary>The operating system the program runs on.</summary>
public static class PlatformInfo
{
    public static readonly bool Windows = OperatingSystem.IsWindows();

    public static readonly bool MacOs = OperatingSystem.IsMacOS();
}
