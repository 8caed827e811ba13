using DevComponents.DotNetBar;
using System.Windows.Forms;

#pragma warning disable CS8632, CS8981

static public class ScreenHelper
{
    public static System.Drawing.Font CreateFont(float size, System.Drawing.FontStyle style) => new System.Drawing.Font(Control.DefaultFont.FontFamily, size, style);

    static RectangleValue<int>? ResolveWorkingArea(Form form, GenericPoint<int>? location, SizeValue<int> size) => location switch
    {
        null => (FormHelper.TryGetFormScreen(form, out var screen) ? screen : Screen.PrimaryScreen) is { } target ? (RectangleValue<int>?)DrawingConversions.ToGenericRectangle(target.WorkingArea) : null,
        _ => Screen.FromPoint(DrawingConversions.ToDrawingPoint(location.Value.dek(size.Width / 2, size.Height / 2))) is { } hit ? (RectangleValue<int>?)DrawingConversions.ToGenericRectangle(hit.WorkingArea) : null
    };
}
