using System.Runtime.InteropServices;

/// <summary>The user32 calls of the controls.</summary>
internal static partial class NativeMethods2
{
    /// <summary>ReleaseCapture: lets go of the mouse so that a following non-client message can move the window.</summary>
    [DllImport("user32.dll", EntryPoint = "ReleaseCapture")]
    public static extern bool ReleaseCapture();

    /// <summary>SendMessage with a <see cref="WindowMessage"/>.</summary>
    [DllImport("user32.dll", EntryPoint = "SendMessage")]
    public static extern nint SendWindowMessage(nint hWnd, WindowMessage msg, nint wParam, nint lParam);

    /// <summary>SendMessage (WM_SETREDRAW and the like).</summary>
    [DllImport("user32.dll", EntryPoint = "SendMessage")]
    public static extern nint SendRawMessage(nint hWnd, int msg, nint wParam, nint lParam);

    /// <summary>PrintWindow: draws the window into a device context.</summary>
    [DllImport("user32.dll", EntryPoint = "PrintWindow")]
    public static extern bool PrintWindow(nint hWnd, nint hdc, uint flags);

    [DllImport("user32.dll")]
    public static extern nint SendMessage(nint hWnd, int msg, int wParam, nint lParam);

    [DllImport("user32.dll")]
    public static extern bool GetWindowRect(nint hWnd, ref IntRect rect);

    [DllImport("user32.dll")]
    public static extern bool RedrawWindow(nint hWnd, nint updateRect, nint updateRegion, NativeWindowFlags flags);
    /// <summary>MonitorFromWindow: the monitor the window is on (flags 2: the nearest one).</summary>
    [DllImport("user32.dll")]
    public static extern nint MonitorFromWindow(nint hWnd, uint flags);

    /// <summary>FlashWindowEx: flashes the window's caption or taskbar button.</summary>
    [DllImport("user32.dll", EntryPoint = "FlashWindowEx")]
    public static extern bool FlashWindowEx(ref FlashInfo info);

    [DllImport("user32.dll")]
    public static extern bool ShowWindow(nint hWnd, ShowWindowCommand command);

    [DllImport("user32.dll")]
    public static extern nint GetDC(nint hWnd);

    [DllImport("user32.dll")]
    public static extern int ReleaseDC(nint hWnd, nint hdc);

    [DllImport("user32.dll")]
    public static extern bool UpdateLayeredWindow(nint hWnd, nint hdcDst, ref System.Drawing.Point dst, ref System.Drawing.Size size, nint hdcSrc, ref System.Drawing.Point src, int colorKey, ref BlendFunction blend, UpdateLayeredWindowFlags flags);

    [DllImport("user32.dll")]
    public static extern bool SendNotifyMessage(nint hWnd, int msg, nint wParam, nint lParam);

    [DllImport("user32.dll")]
    public static extern bool GetWindowPlacement(nint hWnd, ref ClipPadding placement);

    [DllImport("user32.dll")]
    public static extern bool SetWindowPlacement(nint hWnd, ref ClipPadding placement);
}
