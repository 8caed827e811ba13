using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The program's resources: its icon, taken from its executable.
/// </summary>
internal static class ProgramIcon
{
	internal static Icon ExecutableIcon => field ??= Icon.ExtractAssociatedIcon(Application.ExecutablePath);
}
