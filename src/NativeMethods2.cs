using System.Runtime.InteropServices;

/// <summary>The user32 calls of the controls.</summary>
internal static partial class NativeMethods2
{
    /// <summary>ReleaseCapture: lets go of the mouse so that a following non-client message can move the window.</summary>
    [DllImport("user32.dll", EntryPoint = "ReleaseCapture")]
    public static extern bool xbq();

    /// <summary>SendMessage with a <see cref="WindowMessage"/>.</summary>
    [DllImport("user32.dll", EntryPoint = "SendMessage")]
    public static extern nint xaz(nint hWnd, WindowMessage msg, nint wParam, nint lParam);

    /// <summary>SendMessage (WM_SETREDRAW and the like).</summary>
    [DllImport("user32.dll", EntryPoint = "SendMessage")]
    public static extern nint xba(nint hWnd, int msg, nint wParam, nint lParam);

    /// <summary>PrintWindow: draws the window into a device context.</summary>
    [DllImport("user32.dll", EntryPoint = "PrintWindow")]
    public static extern bool xbd(nint hWnd, nint hdc, uint flags);

    [DllImport("user32.dll")]
    public static extern nint SendMessage(nint hWnd, int msg, int wParam, nint lParam);

    [DllImport("user32.dll")]
    public static extern bool GetWindowRect(nint hWnd, ref IntRect rect);

    [DllImport("user32.dll")]
    public static extern bool RedrawWindow(nint hWnd, nint updateRect, nint updateRegion, NativeWindowFlags flags);
}
