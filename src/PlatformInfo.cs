using System;

// Facts about the running platform.
public static class PlatformInfo
{
    public static bool Windows => OperatingSystem.IsWindows();

    public static string[] CommandLine => Environment.GetCommandLineArgs();
}
