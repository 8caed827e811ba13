using System.Drawing;
using System.Windows.Forms;

public static partial class ControlRedrawHelper
{
    private static Action<Control, string>? vad;
    private static Action<Control, Image>? vae;
}
