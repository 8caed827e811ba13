using System.Drawing;
using System.Runtime.InteropServices;

// The native pieces of src/StyledProgressBar.cs (StyledProgressBar, NonClientDragForm).

/// <summary>
/// The glass margins of a <see cref="NonClientDragForm"/> (the DWM MARGINS). A new one is a "sheet of glass": the
/// whole window is glass and can be dragged.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct GlassMargins
{
    public int Left, Right, Top, Bottom;

    public GlassMargins() => Left = Right = Top = Bottom = -1;

    /// <summary>Whether a client point lies on the glass, where the window can be dragged.</summary>
    public readonly bool IsOnGlass(Point clientPoint, Size clientSize) =>
        Left < 0 || Right < 0 || Top < 0 || Bottom < 0 ||
        clientPoint.X < Left || clientPoint.X >= clientSize.Width - Right ||
        clientPoint.Y < Top || clientPoint.Y >= clientSize.Height - Bottom;
}

/// <summary>Whether desktop composition (glass) is on.</summary>
public static class DesktopComposition
{
    [DllImport("dwmapi.dll")]
    private static extern int DwmIsCompositionEnabled(out bool enabled);

    public static bool IsCompositionEnabled
    {
        get
        {
            try { return DwmIsCompositionEnabled(out var enabled) == 0 && enabled; }
            catch (DllNotFoundException) { return false; }
            catch (EntryPointNotFoundException) { return false; }
        }
    }
}

/// <summary>Extends the glass frame into the client area.</summary>
public static class GlassFrame
{
    [DllImport("dwmapi.dll", EntryPoint = "DwmExtendFrameIntoClientArea")]
    public static extern int ExtendFrameIntoClientArea(nint hWnd, ref GlassMargins margins);
}

/// <summary>The low and high words of a message parameter.</summary>
public static class MessageParamWords
{
    public static uint LowWord(uint value) => value & 0xFFFF;

    public static uint HighWord(uint value) => value >> 16;
}

/// <summary>SendMessage for the progress bar's state (PBM_SETSTATE).</summary>
public static class ProgressBarNative
{
    [DllImport("user32.dll", EntryPoint = "SendMessage")]
    public static extern nint SendMessage(nint hWnd, int msg, nint wParam, nint lParam);
}
