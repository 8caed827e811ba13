using System.Drawing;
using Xunit;

public class ControlsTests
{
    private sealed class StateHolder : IControlState
    {
        public LoadState State;
        public ref LoadState UiControlState => ref State;
    }

    [Fact]
    public void ActiveFlagHoldsEventsBackUntilRestored()
    {
        var control = new StateHolder { State = LoadState.Loaded };
        int raised = 0;
        EventHandler<EventArgs> handler = (_, _) => raised++;

        var scope = ControlStateHelper.SetActiveFlag(control);
        Assert.True(ControlStateHelper.IsActiveFlagSet(control));
        ControlStateHelper.RaiseUnlessSuppressed(control, handler, EventArgs.Empty);
        scope.Restore();
        Assert.Equal(LoadState.Loaded, control.State);
        ControlStateHelper.RaiseUnlessSuppressed(control, handler, EventArgs.Empty);
        Assert.Equal(1, raised);

        ControlStateHelper.SetActiveFlag(control, suppressDiff: true).Restore();
        Assert.True(ControlStateHelper.IsActiveFlagSet(control));
        ControlStateHelper.SetStateFlags(control, LoadState.Active, suppressDiff: false).Restore();
        Assert.Equal(LoadState.Loaded, control.State);
    }

    [Fact]
    public void DragFormIsDraggableOnItsGlassOnly()
    {
        var size = new Size(100, 80);
        Assert.True(new GlassMargins().IsOnGlass(new Point(50, 40), size));

        var band = new GlassMargins { Left = 10, Right = 10, Top = 20, Bottom = 10 };
        Assert.True(band.IsOnGlass(new Point(5, 40), size));
        Assert.True(band.IsOnGlass(new Point(50, 75), size));
        Assert.False(band.IsOnGlass(new Point(50, 40), size));
    }
}
