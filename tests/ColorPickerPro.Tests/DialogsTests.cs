using DevComponents.DotNetBar;
using Xunit;

// The rules of the dialogs that need no window. The dialog result mapper (src/DialogResultMapper.cs) and the
// window placement (ScreenHelper, LayoutConstraints) wait for their files to build; their tests come with them.
public class DialogsTests
{
    [Fact]
    public void ACommandLinksPageComesBackFromTheTaskDialogAndAStandardButtonNamesNone()
    {
        foreach (var kind in new[] { NotificationKind.Update, NotificationKind.Upgrade, NotificationKind.Purchase, NotificationKind.Registered })
            Assert.Equal(kind, TaskDialogResultMapping.FromDialogResult(TaskDialogResultMapping.ToDialogResult(kind)));
        Assert.Null(TaskDialogResultMapping.FromDialogResult(eTaskDialogResult.Ok));
        Assert.Null(TaskDialogResultMapping.FromDialogResult(eTaskDialogResult.Close));
    }
}
