using System.Runtime.InteropServices;

/// <summary>
/// The kernel32 console calls.
/// </summary>
public static partial class ConsoleInterop
{
    [LibraryImport("kernel32.dll", EntryPoint = "AllocConsole", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static partial bool AllocConsoleNative();

    [LibraryImport("kernel32.dll", EntryPoint = "AttachConsole", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static partial bool AttachConsoleNative(int processId);

    [LibraryImport("kernel32.dll", EntryPoint = "FreeConsole", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static partial bool FreeConsoleNative();

    /// <summary>Allocates a new console for the process.</summary>
    public static bool AllocateConsole() => AllocConsoleNative();

    /// <summary>Attaches to the console of a process (-1: the parent).</summary>
    public static bool AttachConsole(int processId) => AttachConsoleNative(processId);

    /// <summary>Detaches the process from its console.</summary>
    public static bool FreeConsole() => FreeConsoleNative();
}
