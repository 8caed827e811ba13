/*
 * Base shell application. It registers itself as Current when constructed and lazily creates one
 * shared default runner. It builds its store as a message handler over the host services. It
 * collects screen details and the elapsed time since start inside a progress scope, which is
 * completed even if collection fails.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

public abstract partial class ShellBase : CliApplication
{
    protected ShellBase(RunOptions options, ApplicationBase application = null) : base(options, application)
    {
        Current = this;
    }

    public override NotifyingRunner CreateDefaultLayer()
    {
        // The runner is created on the first call and the same instance is returned on every later
        // call.
        return _defaultLayer ??= new NotifyingRunner();
    }

    protected override AsyncResolver CreateStore()
    {
        return new MessageHandler(Host.Services);
    }

    protected sealed override SystemInfo CollectSystemInfo()
    {
        ProgressToken scope = BeginScope(Localizer.Get(""), Localizer.Get(""), null, null, true, null, null);
        try
        {
            ResolverContext context = SystemContext.Current;
            var display = new DisplayInfo();
            // When Screen.AllScreens is null, the screen count falls back to 1.
            display.ScreenCount = Screen.AllScreens?.Length ?? 1;
            display.Scale = DisplayState.ScaleFactor;
            // Tee hands back the bounds and also outputs them, so the width is read from the same
            // rectangle. With no primary screen, both dimensions are 0.
            display.Height = CollectionHelpers.Tee(Screen.PrimaryScreen?.Bounds ?? Rectangle.Empty, out Rectangle bounds).Height;
            display.Width = bounds.Width;
            return new SystemInfo(
                context,
                new HardwareInfo(display, SummaryOptions.ElapsedSince(Clock.Current.Started), null),
                new PlatformInfo(default(PlatformKind), (Architecture?)null, null, null, null, null),
                null,
                null);
        }
        finally
        {
            // Completing the scope in finally ends the progress scope even when collection throws.
            scope.Complete();
        }
    }
}
