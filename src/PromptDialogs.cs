/*
 * Builds and shows DotNetBar task dialogs for upgrade and error prompts. A trial prompt goes
 * either to a command-focused dialog or to a license dialog, and an error report composes its text
 * from a query and call options. Each text is assembled from localized fragments into an intro, a
 * header and an upgrade line, joined by a separator. Every path ends in ShowPrompt, which fills a
 * TaskDialogInfo and hands it to ShowTaskDialog.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;

public partial class PromptDialogs : TaskDialogPresenter
{
    public CallStatus ShowTrialPrompt(string messageFormat = null, StatusLevel? level = StatusLevel.Premium, string featureText = "remove this limitation and enable all features", eTaskDialogButton buttons = eTaskDialogButton.Ok, IWin32Window owner = null, string key = null, bool useCommandDialog = false)
    {
        // The command dialog is used when the caller asks for it, or when no level is given and
        // the resolver reports IsManaged; otherwise the license prompt is shown with no item name.
        if (useCommandDialog || (!level.HasValue && AppInfo.Resolver.IsManaged))
        {
            return ShowCommandDialog(messageFormat, featureText, buttons, owner, key);
        }
        return ShowLicensePrompt(messageFormat, level, featureText, buttons, owner, key, null);
    }

    public CallStatus ShowCommandDialog(string messageFormat = null, string featureText = "remove this limitation and enable all features", eTaskDialogButton buttons = eTaskDialogButton.Ok, IWin32Window owner = null, string key = null)
    {
        // This dialog offers the Details and Report commands, whereas the license dialogs offer
        // Copy and Paste.
        Command[] commands = [DetailsCommand, ReportCommand];
        string vendor = Product.Vendor.Name;
        string command = Product.Application.CurrentCommand.Name;
        string intro = $"{Localizer.Get("")}{vendor}{Localizer.Get("")}{command}!";
        string header = FormatHeader(messageFormat, vendor);
        string upgrade = FormatUpgradeText(command, featureText);
        string separator = Localizer.Get("");
        // A closing fragment is appended after the joined parts, so it ends the message even when
        // a part is empty.
        string text = TextUtil.Join(separator, [intro, header, upgrade]) + Localizer.Get("");
        // The ShowPrompt result is converted to a CallStatus. The dialog title is a localized
        // prefix followed by the current command name.
        return CallResult<object>.ToStatus(ShowPrompt(Localizer.Get("") + command, text, commands, buttons, owner, key));
    }

    public CallStatus ShowLicensePrompt(string messageFormat = null, StatusLevel? level = StatusLevel.Premium, string featureText = "remove this limitation and enable all features", eTaskDialogButton buttons = eTaskDialogButton.Ok, IWin32Window owner = null, string key = null, string itemName = null)
    {
        ResolverHost resolver = AppInfo.Resolver;
        Command[] commands = [CopyCommand, PasteCommand];
        string productName = resolver.Name + Localizer.Get("");
        // With no level, the full edition name is used; otherwise the title of that level is
        // looked up in the product catalog and a suffix is appended.
        string edition = !level.HasValue ? AppInfo.FullEditionName : Product.Catalog.Levels[level.Value].Title + Localizer.Get("");
        // The enclosing fragment depends on whether the item name ends in "s". When Enclose
        // returns null, a text built around the vendor name takes its place.
        string item = TextUtil.Enclose(itemName, TextUtil.EndsWithText(itemName, "s") ? Localizer.Get("") : Localizer.Get(""), null)
            ?? Localizer.Get("") + Product.Vendor.Name + Localizer.Get("");
        string intro = $"{Localizer.Get("")}{item}{Localizer.Get("")}{productName}{Localizer.Get("")}";
        string header = FormatHeader(messageFormat, productName);
        string upgrade = FormatUpgradeText(edition, featureText);
        string separator = Localizer.Get("");
        string text = TextUtil.Join(separator, [intro, header, upgrade]) + Localizer.Get("");
        return CallResult<object>.ToStatus(ShowPrompt(Localizer.Get("") + edition, text, commands, buttons, owner, key));
    }

    public CallResult<object> ShowErrorReport(Query query, StatusLevel? level = StatusLevel.Premium, CallOptions options = default)
    {
        ResolverHost resolver = AppInfo.Resolver;
        string contact = AppInfo.SupportContact;
        string edition = !level.HasValue ? AppInfo.FullEditionName : Product.Catalog.Levels[level.Value].Title + Localizer.Get("");
        // Optional queries get an extra prefix, and a localized fragment is removed from the query
        // name, ignoring case.
        string subject = (query is OptionalQuery ? Localizer.Get("") : "") + TextUtil.RemoveText(query.Name, Localizer.Get(""), StringComparison.OrdinalIgnoreCase);
        // One of two closing texts is chosen by whether the current UTC second is below 30; only
        // the non-templated branch uses it.
        string closing = DateTime.UtcNow.Second < 30 ? Localizer.Get("") : Localizer.Get("");
        string intro = options.Text;
        // Text supplied by the caller in the options wins, and the intro is composed only when
        // that text is empty.
        if (TextUtil.IsEmpty(intro))
        {
            // The verb depends on whether the query name ends in "s" but not in a second fragment.
            string verb = TextUtil.EndsWithText(query.Name, "s") && !TextUtil.EndsWithText(query.Name, Localizer.Get("")) ? Localizer.Get("") : Localizer.Get("");
            if (query is TemplatedQuery templated)
            {
                string description = query.Describe(resolver.Context, null, null);
                string template = templated.MessageTemplate;
                if (template != null)
                {
                    // The template receives three arguments: the support contact, the query
                    // description and an empty string.
                    intro = Formatter.Format(template, [contact, description, ""]);
                }
                else
                {
                    intro = $"{Localizer.Get("")}{subject}{Localizer.Get("")}{verb}{Localizer.Get("")}{description}{Localizer.Get("")}{contact}{Localizer.Get("")}";
                }
            }
            else
            {
                intro = $"{Localizer.Get("")}{subject}{Localizer.Get("")}{verb}{Localizer.Get("")}{closing}{Localizer.Get("")}{contact}{Localizer.Get("")}";
            }
        }
        string spacer = "";
        // The detail text falls back from the options message to the query summary, then to its
        // description. One trailing "." or "!" is removed, so "Enable export." becomes "Enable
        // export" before the upgrade text appends its own ending.
        string detail = TextUtil.Clean(options.Message ?? query.Summary ?? query.Description, TextStyle.Sentence, null);
        if (TextUtil.EndsWithAny(detail, [".", "!"]))
        {
            detail = TextUtil.RemoveLast(detail, 1);
        }
        string upgrade = TextUtil.Enclose(TextUtil.AppendText(FormatUpgradeText(edition, detail), Localizer.Get("")), Localizer.Get(""), "");
        string text = Localizer.Get("") + TextUtil.Join(Localizer.Get(""), [intro, spacer, upgrade]) + Localizer.Get("");
        CallOptions dialogOptions = options;
        dialogOptions.Text = text;
        // The query key is the fallback when the options carry no key of their own.
        dialogOptions.Key = options.Key ?? query.Key;
        return ShowDialogInfo(dialogOptions, edition);
    }

    /// <summary>
    /// The command array is created on first access and reused by every later ShowDialogInfo call.
    /// </summary>
    private Command[] LicenseCommands => _licenseCommands ??= [CopyCommand, PasteCommand];

    public CallResult<object> ShowDialogInfo(CallOptions options, string edition = null)
    {
        edition ??= AppInfo.FullEditionName;
        // A Kind left at its default value gives a plain Ok button; any other Kind is mapped by
        // ResultFactory.Choose.
        eTaskDialogButton buttons = options.Kind == default
            ? eTaskDialogButton.Ok
            : ResultFactory.Choose(options.Kind, eTaskDialogButton.Cancel, eTaskDialogButton.Ok, eTaskDialogButton.Ok, eTaskDialogButton.Ok);
        // The title falls back to a localized prefix plus the edition, and the text falls back to
        // empty. The owner is cast with "as", so an owner that is not an IWin32Window is passed as
        // null.
        return ShowPrompt(options.Title ?? Localizer.Get("") + edition, options.Text ?? "", LicenseCommands, buttons, options.Owner as IWin32Window, options.Key);
    }

    private static string FormatHeader(string format, string name)
    {
        // A fragment is appended to the name unless the format already contains a certain
        // fragment, and the result becomes the only format argument.
        return Formatter.Format(format, [name + (TextUtil.ContainsText(format, Localizer.Get("")) ? "" : Localizer.Get(""))]);
    }

    private static string FormatUpgradeText(string edition, string featureText = "remove this limitation and enable all features")
    {
        return $"{Localizer.Get("")}{edition}{Localizer.Get("")}{featureText}!";
    }

    private CallResult<object> ShowPrompt(string header, string text, Command[] commands, eTaskDialogButton buttons = eTaskDialogButton.Ok, IWin32Window owner = null, string key = null)
    {
        // The icon and background color are fixed enum values, and the supplied commands replace
        // the dialog's buttons.
        var info = new TaskDialogInfo(Product.Application.DisplayText, (eTaskDialogIcon)7, header, text, buttons, (eTaskDialogBackgroundColor)4)
        {
            Buttons = commands
        };
        // The footer is added only when the buttons equal exactly Ok and Cancel combined; any
        // other set of flags, even one that includes both, gets no footer.
        if (buttons == (eTaskDialogButton.Ok | eTaskDialogButton.Cancel))
        {
            info.FooterText = Localizer.Get("");
        }
        return ShowTaskDialog(info, owner, key);
    }

    protected override void _demoTaskDialogInfo()
    {
        // The demo runs the license-dialog path at the Premium level.
        ShowTrialPrompt(null, StatusLevel.Premium, Localizer.Get(""), eTaskDialogButton.Ok, null, null, false);
    }
}
