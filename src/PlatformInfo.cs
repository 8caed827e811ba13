using System.Security.Principal;
using System;

/// <summary>
/// Facts about the running process and its platform.
/// </summary>
public static class PlatformInfo
{
    /// <summary>Whether the program runs on Windows.</summary>
    public static bool Windows => OperatingSystem.IsWindows();

    /// <summary>Whether the program runs on macOS.</summary>
    public static bool MacOs => OperatingSystem.IsMacOS();

    /// <summary>The command-line arguments of the process, without the program path.</summary>
    public static string[] CommandLine => field ??= Environment.GetCommandLineArgs().Skip(1).ToArray();

    /// <summary>Whether the process runs elevated (as an administrator or root).</summary>
    public static bool IsPrivileged
    {
        get
        {
            if (!OperatingSystem.IsWindows())
                return Environment.IsPrivilegedProcess;
            using var identity = WindowsIdentity.GetCurrent();
            return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
        }
    }
    public static bool WindowsVistaOrLater => OperatingSystem.IsWindowsVersionAtLeast(6);
    public static bool Windows10OrLater => OperatingSystem.IsWindowsVersionAtLeast(10);
}
