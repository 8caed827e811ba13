using System;
using System.Runtime.InteropServices;

/// <summary>The progress shown on a window's taskbar button (ITaskbarList3), and the window's placement.</summary>
public static class TaskbarProgress
{
    [ComImport, Guid("ea1afb91-9e28-4b86-90e9-9e9f8a5eefaf"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    private interface ITaskbarList3
    {
        void HrInit();
        void AddTab(nint hwnd);
        void DeleteTab(nint hwnd);
        void ActivateTab(nint hwnd);
        void SetActiveAlt(nint hwnd);
        void MarkFullscreenWindow(nint hwnd, [MarshalAs(UnmanagedType.Bool)] bool fullscreen);
        void SetProgressValue(nint hwnd, ulong completed, ulong total);
        void SetProgressState(nint hwnd, WindowAction state);
    }

    [ComImport, Guid("56fdf344-fd6d-11d0-958a-006097c9a090"), ClassInterface(ClassInterfaceType.None)]
    private class TaskbarList;

    private static ITaskbarList3? taskbar;

    private static ITaskbarList3? Taskbar
    {
        get
        {
            if (taskbar is null && OperatingSystem.IsWindowsVersionAtLeast(6, 1))
            {
                try { taskbar = (ITaskbarList3)new TaskbarList(); taskbar.HrInit(); }
                catch (COMException) { taskbar = null; }
            }
            return taskbar;
        }
    }

    /// <summary>Shows <paramref name="value"/> of 1000 on the window's taskbar button.</summary>
    public static void SetProgressValue(nint hwnd, int value) => Taskbar?.SetProgressValue(hwnd, (ulong)value, 1000);

    /// <summary>Takes the progress off the window's taskbar button.</summary>
    public static void ResetProgress(nint hwnd) => Taskbar?.SetProgressState(hwnd, default);

    public static void SetProgressState(nint hwnd, WindowAction state) => Taskbar?.SetProgressState(hwnd, state);

    /// <summary>Sets the window's placement from <paramref name="placement"/> (apply) or reads it into it.</summary>
    public static bool ApplyFlashInfo(nint hwnd, ref ClipPadding placement, bool apply)
    {
        placement.Length = Marshal.SizeOf<ClipPadding>();
        return apply ? NativeMethods2.SetWindowPlacement(hwnd, ref placement) : NativeMethods2.GetWindowPlacement(hwnd, ref placement);
    }
}

/// <summary>The TBPF_* states of a taskbar button's progress (0: none).</summary>
public enum WindowAction
{
}

/// <summary>WINDOWPLACEMENT: a window's show state and its minimized, maximized and normal positions.</summary>
public struct ClipPadding
{
    public int Length;
    public int Flags;
    public int ShowCommand;
    public System.Drawing.Point MinPosition;
    public System.Drawing.Point MaxPosition;
    public IntRect NormalPosition;
}
