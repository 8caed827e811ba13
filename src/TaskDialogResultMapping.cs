#pragma warning disable CS8981

using DevComponents.DotNetBar;

static public class TaskDialogResultMapping
{
    public static eTaskDialogResult ToDialogResult(NotificationKind kind) => (eTaskDialogResult)(kind + 9);

    public static NotificationKind? FromDialogResult(eTaskDialogResult result) => (int)result > 9 ? (NotificationKind?)(result - 9) : null;
}
