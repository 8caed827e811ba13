using DevComponents.DotNetBar;
using System.Windows.Forms;

#pragma warning disable CS8632, CS8981

static public class ScreenHelper
{

    static RectangleValue<int>? ResolveWorkingArea(Form form, GenericPoint<int>? location, SizeValue<int> size) => location switch
    {
        null => (FormHelper.TryGetFormScreen(form, out var screen) ? screen : Screen.PrimaryScreen) is { } target ? (RectangleValue<int>?)DrawingConversions.ToGenericRectangle(target.WorkingArea) : null,
        _ => Screen.FromPoint(DrawingConversions.ToDrawingPoint(location.Value.Offset(size.Width / 2, size.Height / 2))) is { } hit ? (RectangleValue<int>?)DrawingConversions.ToGenericRectangle(hit.WorkingArea) : null
    };

    /// <summary>Keeps the form's normal bounds in the user's settings, under the form's name.</summary>
    public static void SavePlacement(Form form)
    {
        if (form.WindowState == FormWindowState.Minimized) return;
        var bounds = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
        AppHost2.Current3.Factory.GetUserOptions().ItemList[form.Name].WidthOverride = DrawingConversions.ToGenericRectangle(bounds);
    }

    /// <summary>The placement kept for the form, or null when none is kept.</summary>
    public static LayoutConstraints? FindPlacement(Form form)
        => AppHost2.Current3.Factory.GetUserOptions().ItemList.TryGetValue(form.Name, out var constraints) && constraints.WidthOverride.HasValue ? constraints : null;

    /// <summary>Puts the form where the kept placement says, its size no larger than the virtual screen.</summary>
    public static void RestorePlacement(Form form, LayoutConstraints constraints, bool useSavedSize)
    {
        var max = SystemInformation.VirtualScreen.Size;
        constraints.ComputeLayout(new SizeValue<int>(form.Width, form.Height), new SizeValue<int>(max.Width, max.Height), useSavedSize, ResolveWorkingArea, form, out var savedSize, out var position, out _, out _);
        if (savedSize is { } size) form.Size = new System.Drawing.Size(size.Width, size.Height);
        if (position is { } location)
        {
            form.StartPosition = FormStartPosition.Manual;
            form.Location = DrawingConversions.ToDrawingPoint(location);
        }
    }

    /// <summary>A font of the system's message font family.</summary>
    public static System.Drawing.Font CreateFont(float size, System.Drawing.FontStyle style)
        => new(System.Drawing.SystemFonts.MessageBoxFont?.FontFamily ?? System.Drawing.FontFamily.GenericSansSerif, size, style);
}
