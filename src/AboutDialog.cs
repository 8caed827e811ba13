/*
 * Shows an "About" task dialog. ShowInfoDialog reads the entry assembly's icon, path and version
 * and the application state, builds a TaskDialogInfo whose buttons come from GetCommandLinks, and
 * passes it to the inherited ShowTaskDialog. The header image is written to the static
 * TaskDialog.CustomHeaderImage just before showing, so each call overwrites the value left by the
 * previous one.
 */
using AppServices = AppContextInfo;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using TaskDialog = DevComponents.DotNetBar.TaskDialog;

public class AboutDialog
    : TaskDialogPresenter, IToggleable,IFlag,IRefreshable,IRefreshStatus,IToggleable2,IBaseToggle
{
    /// <summary>
    /// Displays the 'About' <seealso cref="TaskDialog"/> information.
    /// </summary>
    public DialogOutcome ShowInfoDialog(IWin32Window owner = null)
    {
        var entryAssembly = AppServices.AppHost;
        var assemblyIcon = entryAssembly.AppIcon;
        var header = $"{Decoder2.Decode("")}{entryAssembly.ExecutablePath}";
        // Without an assembly icon the dialog uses eTaskDialogIcon.None; otherwise a fixed icon
        // value is cast.
        eTaskDialogIcon icon = assemblyIcon is null ? eTaskDialogIcon.None : (eTaskDialogIcon)21;
        string info = AppServices.AppState.FormattedHeader;
        // The version text is the four-part assembly version, then "-" and the revision number in
        // hex only when it is above zero (revision 26 adds "-1a"), then the OS short name, a
        // bitness-dependent piece and the mode label.
        var options = new TaskDialogInfo(header, icon, info,
                          $"{Decoder2.Decode("")}{entryAssembly.AssemblyVersion.ToString(4)}" + (AppServices.AppState.Environment.RevisionNumber > 0 ? $"-{AppServices.AppState.Environment.RevisionNumber.ToString("x")}" : "") + $" ({EnumDisplay.GetShortName<Spacer>(BuildInfo2.CurrentHost.OperatingSystem, null)}-{(PlatformInfo.Is64Bit ? $"{Decoder2.Decode("")}" : $"{Decoder2.Decode("")}")}{Decoder2.Decode("")}{AppServices.AppState.ModeLabel}",
          (eTaskDialogButton.Ok),
          ((eTaskDialogBackgroundColor)4)
      )
            {
                // Set the command buttons for the task dialog
                Buttons = GetCommandLinks().ToArray(),
                FooterText = AppServices.ConfigStore.FooterText,
                FooterImage = (Image)ImageEffects.ResizeImage(ImageResources.Bitmap01, 16, 16, GraphicsSettings.WithInterpolationMode(InterpolationMode.HighQualityBicubic), default(ImageOptions), Padding2.Default),
            };

        // A missing icon gives a null image, which clears any header image set by an earlier call.
        var image = assemblyIcon!= null ? assemblyIcon.ToBitmap() : (Image)null;

        TaskDialog.CustomHeaderImage = image;  // Set a custom header image for the about dialog
        // The raw result of ShowTaskDialog is mapped to a DialogOutcome by TaggedValue2.GetKind.
        return TaggedValue2<object>.GetKind(ShowTaskDialog(options, owner, Decoder2.Decode("")));
    }

    /// <summary>
    /// Shows the dialog with no owner window.
    /// </summary>
    protected override void _demoTaskDialogInfo()
    {
        ShowInfoDialog(null);
    }

    /// <summary>
    /// The order of Add calls is the order the buttons appear in.
    /// </summary>
    private List<Command> GetCommandLinks()
    {
        var links = new List<Command>();

        ApplicationBase settings = ApplicationBase.Current;
        ClientSession gs = settings.Session;

        // Exactly one of SecondaryCommand or DefaultCommand is added, chosen by the update flag.
        if (gs.HasUpdate)
        {
            links.Add(SecondaryCommand);
        }
        else
        {
            links.Add(DefaultCommand);
        }

        // With HasUpdate true, TertiaryCommand follows SecondaryCommand; otherwise it is added
        // only when ProtocolKind holds its default value.
        if (gs.ProtocolKind == default || gs.HasUpdate)
        {
            links.Add(TertiaryCommand);
        }

        if (gs.CanUpgrade)
        {
            links.Add(SummaryCommand);
            links.Add(DetailCommand);
        }
        // Each optional action adds its matching command only when that action is set.
        if (FirstAction is not null)
        {
            links.Add(HelpCommand);
        }
        if (SecondAction is not null)
        {
            links.Add(ToolCommand);
        }
        if (ThirdAction is not null)
        {
            links.Add(ReportCommand);
        }
        if (gs.IsSecure)
        {

            links.Add(SaveCommand);
            links.Add(LoadCommand);
        }

        // These six commands are added on every call, whatever the session state.
        links.Add(ExportCommand);
        links.Add(ImportCommand);
        links.Add(PrintCommand);
        links.Add(PreviewCommand);
        links.Add(ConfirmCommand);
        links.Add(CancelCommand);
        // RetryCommand is added only when the detail text is not empty.
        if (StringHelpers.HasText(settings.DetailText))
        {
            links.Add(RetryCommand);
        }

        return links;
    }

    public AboutDialog()
    {
    }
}
