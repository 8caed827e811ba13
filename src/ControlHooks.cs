using System.Drawing;
using System.Windows.Forms;

/// <summary>How <see cref="ControlRedrawHelper.ApplyTextAndImage"/> sets a control's tooltip text and image (set at start-up).</summary>
public static class ControlHooks
{
    public static Func<Action<Control, string>>? TextSetterFactory;
    public static Func<Action<Control, Image>>? ImageSetterFactory;
}
