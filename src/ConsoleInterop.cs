using System.Runtime.InteropServices;
using System;
using System.IO;
using Microsoft.Win32.SafeHandles;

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
    [DllImport("kernel32.dll", SetLastError = true)]
	[return: MarshalAs(UnmanagedType.Bool)]
	internal static extern bool DeviceIoControl(SafeFileHandle device, uint controlCode, IntPtr inBuffer, uint inBufferSize, IntPtr outBuffer, uint outBufferSize, out uint bytesReturned, IntPtr overlapped);

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
	internal static extern SafeFileHandle CreateFile(string fileName, FileAccessRights access, FileShare share, IntPtr securityAttributes, FileMode creationDisposition, FileFlagsAndAttributes flagsAndAttributes, IntPtr templateFile);
}
