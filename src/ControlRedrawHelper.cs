/*
 * Low-level control helpers built on window messages and GDI. They toggle WM_SETREDRAW around bulk
 * updates, find the first non-transparent background up the parent chain, copy a control's
 * rendering into a bitmap with PrintWindow, and push text or an image through setters supplied by
 * ControlHooks. SuspendRedraw and ResumeRedraw must be called as a pair, or the control stops
 * painting.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

public static partial class ControlRedrawHelper {
    public static void InvalidateNonClient(this Control? control) {
        if (control is null) return;
        NativeMethods2.ReleaseCapture();
        // Mouse capture is released first, then a non-client left-button press with hit-test 2
        // (the caption) is sent to the control's own handle if it is a Form, otherwise to its
        // containing form. The window manager then handles it as a press on the title bar.
        NativeMethods2.SendWindowMessage(control is Form ? control.Handle : control.FindForm()!.Handle, WindowMessage.WM_NCLBUTTONDOWN, 2, 0);
    }
    public static void SuspendRedraw(this Control control, bool force=false){
        // Message 11 is WM_SETREDRAW and 0 turns drawing off. The non-short-circuit | with force
        // lets it run before a handle exists, and reading Handle then creates one.
        if (control.IsHandleCreated | force) NativeMethods2.SendRawMessage(control.Handle, 11, 0, System.IntPtr.Zero);
    }
    public static void ResumeRedraw(this Control control,bool invalidate=true,
        bool invalidateChildren=true,bool force=false) {
        if (!(control.IsHandleCreated|force))return;
        NativeMethods2.SendRawMessage(control.Handle, 11, 1, System.IntPtr.Zero);
        // Turning redraw back on does not repaint, so the Invalidate call is what shows changes
        // made while drawing was suspended.
        if (invalidate)control.Invalidate(invalidateChildren);
    }
    public static Color GetEffectiveBackColor(this Control? control) {
        // Walks up the parents while the colour is Transparent; if the chain runs out, the system
        // control colour is returned.
        while (control is not null && control.BackColor==Color.Transparent
            ) control=control.Parent!;
        return control?.BackColor??SystemColors.Control;
    }
    public static Bitmap CaptureBitmap(this Control control) {
        var bitmap=new Bitmap(control.Width, control.Height, PixelFormat.Format32bppArgb);
        using var graphics = Graphics.FromImage(bitmap);
        var hdc = graphics.GetHdc();
        NativeMethods2.PrintWindow(control.Handle, hdc, 0u);
        // The device context must be released before the Graphics or the bitmap is used again; the
        // caller owns and disposes the returned bitmap.
        graphics.ReleaseHdc(hdc);
        graphics.Flush();
        return bitmap;
    }
    public static void ApplyTextAndImage(this Control? control,string text,Image? image=null) {
        if (control is null) return;
        if(StringHelpers.HasText(text)){
            // The setter is built once from the factory and cached; while the factory is absent or
            // returns null, the next call asks again and the text is skipped.
            vad ??= ControlHooks.TextSetterFactory?.Invoke();
            vad?.Invoke(control,text);
        }
        if(image is not null){
            vae ??= ControlHooks.ImageSetterFactory?.Invoke();
            vae?.Invoke(control,image);
        }
    }
}
