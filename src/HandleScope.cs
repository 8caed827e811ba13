using System.Runtime.InteropServices;

/// <summary>
/// A device context of a window (of the whole screen for <see cref="Empty"/>), taken with GetDC and given back when
/// the scope is disposed.
/// </summary>
public sealed class HandleScope : IDisposable
{
    private readonly nint window;
    private nint hdc;

    public HandleScope(nint window)
    {
        this.window = window;
        hdc = GetDC(window);
    }

    /// <summary>A new scope over the screen's device context.</summary>
    public static HandleScope Empty => new(0);

    /// <summary>The device context of the scope.</summary>
    public static nint ToSessionPtr(HandleScope scope) => scope.hdc;

    public void Dispose()
    {
        if (hdc == 0) return;
        ReleaseDC(window, hdc);
        hdc = 0;
    }

    [DllImport("user32.dll")]
    private static extern nint GetDC(nint hWnd);

    [DllImport("user32.dll")]
    private static extern int ReleaseDC(nint hWnd, nint hdc);
}
