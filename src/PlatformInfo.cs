using System.Security.Principal;
using System;

/// <summary>
/// Facts about the running process and its platform.
/// </summary>
public static class PlatformInfo
{
    /// <summary>Whether the program runs on Windows.</summary>
    public static bool Windows => OperatingSystem.IsWindows();

    public static string PlatformName => System.Runtime.InteropServices.RuntimeInformation.OSDescription;

    public static bool Is64Bit => Environment.Is64BitOperatingSystem;

    public static bool X86Intrinsics => System.Runtime.Intrinsics.X86.Sse2.IsSupported;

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
    /// <summary>Whether Windows is Windows 10 1809 (build 17763) or later, which has the dark mode.</summary>
    public static bool Windows10Build17763 => OperatingSystem.IsWindowsVersionAtLeast(10, 0, 17763);
    public static bool Windows10OrLater => OperatingSystem.IsWindowsVersionAtLeast(10);
}
