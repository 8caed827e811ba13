/*
 * Form helpers for placement and the taskbar. TryGetFormScreen picks the screen a form belongs to;
 * ComputeCenteredLocation fits a size into that screen's working area, and CenterOnScreen applies
 * the result. The rest flash the window through FlashWindowEx, capture a form while it is
 * invisible, and forward progress and state calls to TaskbarProgress with the form's handle.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

/// <see cref="Form"/>
public static class FormHelper {
    /// <see cref="Screen"/>
    /// <see cref="Control.Visible"/>
    /// <see cref="Form.WindowState"/>
    /// <see cref="Control.MousePosition"/>
    public static bool TryGetFormScreen(this Form? form, [NotNullWhen(true)]out Screen? screen) {
        screen = null;if (form is null)return false;
        // A visible, non-minimized form is placed by its centre, e.g. Location (100,50) with size
        // 800x600 tests the point (500,350); otherwise the screen under the mouse pointer is used.
        screen = form is { Visible: true, WindowState: not FormWindowState.Minimized } ?
            Screen.FromPoint(GenericPoint<int>.ToPoint(DrawingConversions.ToGenericPoint(form.Location).Offset(
            form.Width / 2, form.Height / 2))) : Screen.FromPoint(Control.MousePosition);
        // PrimaryScreen is only a fallback and may itself be null, so the result still reports
        // whether a screen was found.
        screen ??=System.Windows.Forms.Screen.PrimaryScreen;
        return screen is not null;
    }
    /// <see cref="Screen.WorkingArea"/>
    /// <see cref="Control.Location"/>
    public static void CenterOnScreen(this Form? form, Screen? screen=null, SizeValue<int>? size = null) {
        // This runs before the null check because a null form returns the default fallback; a
        // computed location of exactly (0,0) is also treated as a failure and not applied.
        var location=form.ComputeCenteredLocation(screen,size);
        if (form is not null)
            if (location!=default) form.Location = location;
    }
    /// <see cref="Screen.WorkingArea"/>
    /// <see cref="Control.Location"/>
    public static Point ComputeCenteredLocation(this Form? form,Screen?screen=null, SizeValue<int>? size = null, Point fallback = default) {
        if (form is null || (screen is null && !form.TryGetFormScreen(out screen))) return fallback;
        // A zero width or height in size falls back to the form's own, e.g. size (400,0) on an
        // 800x600 form centres a 400x600 box.
        var width = size?.Width ?? 0;
        var height = size?.Height ?? 0;
        if (width == 0) width = form.Width;
        if (height == 0) height = form.Height;
        return DrawingConversions.ToDrawingPoint(TransformFactory.Fit<int>(DrawingConversions.ToGenericRectangle(screen.WorkingArea),
            new SizeValue<int>(width, height), true).Position);
    }
    /// <see cref="Control.Handle"/>
    public static bool FlashWindow(this Form? form,FlashFlags flags = FlashFlags.Tray | FlashFlags.TimerNoFG,
        uint timeout = 0x0, uint count = 0xffffffff){
        if(form is null) return false;
        // Any exception, including one from creating the handle, makes the method return false.
        try{
            var handle = form.Handle;
            FlashInfo info=default;
            // FlashWindowEx requires the structure's marshaled size in its first field.
            info.StructSize =(uint)Marshal.SizeOf  (info);
            info.WindowHandle     =handle;
            info.Flags=flags;
            info.Count         =count;
            info.Timeout           =timeout;
            return     NativeMethods2.FlashWindowEx(ref info);
        }catch{return false;}
    }
    /// <see cref="Form.Opacity"/>
    /// <see cref="Form.ShowInTaskbar"/>
    public static Bitmap CaptureFormImage(this Form form,IWin32Window?owner=null) {
        // The form is shown fully transparent and off the taskbar so it can be rendered and
        // captured unseen; both settings stay in place after Hide.
        form.Opacity = 0;
        form.ShowInTaskbar = false;
        form.Show(owner);
        var bitmap=form.CaptureBitmap();
        form.Hide();
        return bitmap;
    }
    public static void SetProgress(this Form? form, int value){
        if(form is null)return;
        // Values are clamped to 0..1000 first, e.g. 1500 becomes 1000 and -5 becomes 0.
        TaskbarProgress.SetProgressValue(form.Handle,MathHelper.ClampToRange(value,0,1000));
    }
    /// <see cref="Control.Handle"/>
    public static void ClearProgress(this Form? form){
        if(form is null)return;
        TaskbarProgress.ResetProgress(form.Handle);
    }
    /// <see cref="Control.Handle"/>
    public static void SetProgressState(this Form? form,WindowAction state) {
        if (form is null) return;
        TaskbarProgress.SetProgressState(form.Handle, state);
    }
    public static void SetPlacement(this Form? form,ref ClipPadding padding,bool apply=true){
        if (form is null) return;
        // The padding is passed by reference, so the callee may write back to the caller's value.
        TaskbarProgress.ApplyFlashInfo(form.Handle, ref padding, apply);
    }
}
