/*
 * Builds and shows upgrade and trial notice task dialogs. ShowTrialNotice routes to either the
 * stage-based dialog or the plain edition dialog. ShowForProduct builds a card and shows it
 * through ShowWithOptions. Each path assembles its heading and body from host, edition and stage
 * labels with BuildIntro and BuildFreeText, then ends in ShowCommandDialog, which wraps a
 * DotNetBar TaskDialogInfo and passes it to ShowTaskDialog. The plain dialog offers the summary
 * and detail commands, and the other paths offer the secondary and tertiary commands.
 */
using AppServices = AppContextInfo;
using System;

public class TrialNoticeDialogs : TaskDialogPresenter
{
	public DialogOutcome ShowTrialNotice(string tid = null, Stage4? stage = Stage4.Professional, string msg = "remove this limitation and enable all features", DevComponents.DotNetBar.eTaskDialogButton buttons = DevComponents.DotNetBar.eTaskDialogButton.Ok, System.Windows.Forms.IWin32Window parent = null, string caption = null, bool licRequired = false)
	{
		// The stage dialog is used when no licence is required and either a stage is given or the
		// host cannot upgrade. For example, licRequired false with a null stage on a host that can
		// upgrade falls through to the plain dialog.
		if (!licRequired && (stage.HasValue || !BuildInfo2.CurrentHost.CanUpgrade))
		{
			return this.ShowLevelDialog(tid, stage, msg, buttons, parent, caption, null);
		}

		return this.ShowPlainDialog(tid, msg, buttons, parent, caption);
	}

	public DialogOutcome ShowPlainDialog(string tid = null, string msg = "remove this limitation and enable all features", DevComponents.DotNetBar.eTaskDialogButton buttons = DevComponents.DotNetBar.eTaskDialogButton.Ok, System.Windows.Forms.IWin32Window parent = null, string caption = null)
	{
		var array = new DevComponents.DotNetBar.Command[] { this.SummaryCommand, this.DetailCommand };
		var executablePath = AppServices.AppHost.ExecutablePath;
		var edition = AppServices.AppState.License.EditionName;
		string text = $"{"Free"}{executablePath}{edition}!";
		string text2 = BuildIntro(tid, executablePath);
		string text3 = TrialNoticeDialogs.BuildFreeText(edition, msg);
		string value = string.Concat(
			StringHelpers.JoinSpan("", new[] { text, text2, text3 }),
			""
		);
		// GetKind maps the TaggedValue2 returned by the dialog to the DialogOutcome this method
		// exposes.
		return TaggedValue2<object>.GetKind(this.ShowCommandDialog("" + edition, value, array, buttons, parent, caption));
	}

	public DialogOutcome ShowLevelDialog(string tid = null, Stage4? stage = Stage4.Professional, string msg = "remove this limitation and enable all features", DevComponents.DotNetBar.eTaskDialogButton buttons = DevComponents.DotNetBar.eTaskDialogButton.Ok, System.Windows.Forms.IWin32Window parent = null, string caption = null, string reason = null)
	{
		var host = BuildInfo2.CurrentHost;
		var command = new DevComponents.DotNetBar.Command[] { this.SecondaryCommand, this.TertiaryCommand };
		string protocolName = host.ProtocolName + "s";
		// With no stage the heading is the build channel; otherwise it is the configured label for
		// that stage with "s" appended.
		string text = (!stage.HasValue ? BuildInfo2.BuildChannel : (string.Concat(AppServices.ConfigStore.Stages[stage.Value].Label, "s")));
		// A reason ending in "s" is followed by a space, and any other reason by ". ". When that
		// call yields null, the "Restrictions imposed by" text with the executable path is used
		// instead; the pluralised protocol name follows either way.
		string text2 = $"{(StringHelpers.AppendOrDefault(reason, StringHelpers.EndsWithOrdinalIgnoreCase(reason, "s") ? " " : ". ", null) ?? ("Restrictions imposed by " + AppServices.AppHost.ExecutablePath + ", "))}{protocolName}";
		string text3 = TrialNoticeDialogs.BuildIntro(tid, protocolName);
		string text4 = BuildFreeText(text, msg);
		string value = string.Concat(
			StringHelpers.JoinSpan("", new[] { text2, text3, text4 }),
			""
		);
		return TaggedValue2<object>.GetKind(this.ShowCommandDialog("" + text, value, command, buttons, parent, caption));
	}

	public TaggedValue2<object> ShowForProduct(ValueEntryBase entry, Stage4? stage = Stage4.Professional, CardData card = default(CardData))
	{
		var host = BuildInfo2.CurrentHost;
		string fileName = BuildInfo2.Edition;
		string text = (!stage.HasValue ? BuildInfo2.BuildChannel : (string.Concat(AppServices.ConfigStore.Stages[stage.Value].Label, "s")));
		string text2 = ((entry is EditionPrice) ? "" : "");
		string key = text2 + StringHelpers.TrimEndOccurrences(entry.DisplayName, "", StringComparison.OrdinalIgnoreCase);
		string text3;
		var time = DateTime.UtcNow;
		text3 = "In the meantime, you have time to reconsider !!";
		// The message depends on the current UTC second: at seconds 0–29 the feedback text is
		// chosen, and at 30–59 the reconsider text stays.
		if (time.Second < 30)
			text3 = "You haven't given it a try yet? Go ahead, I'd love to get feedback from you!";
		string value = card.Subtitle;
		// A subtitle supplied on the card is kept as is; markup is only built when it has no text.
		if (StringHelpers.IsNullOrEmptyText(value))
		{
			string mark = (StringHelpers.EndsWithOrdinalIgnoreCase(entry.DisplayName, "s") && !StringHelpers.EndsWithOrdinalIgnoreCase(entry.DisplayName, "")) ? "" : "";
			var named = entry as INamed;
			// AssignOut captures the formatted value into info1 inline. This branch needs the
			// entry to be INamed and info1 to be non-empty and not "-".
			if (named != null && CoreHelpers.AssignOut<string>(entry.FormatValue(host.ProtocolKind, null, null), out string info1) != "-" && StringHelpers.HasText(info1))
			{
				string format = named.Name3;
				// A Name3 template takes the edition, info1 and an empty string as its arguments;
				// without one, fixed markup links to info1.
				if (format != null)
				{
					value = FormatUtil.FormatArgs(format, new object[] { fileName, info1, "" });
				}
				else
				{
					value = $"<b>{key}s</b>{mark}<a href=\"{info1}\">{fileName}";
				}
			}
			else
			{
				value = $"<b>{key}s</b>{mark}<a href=\"{text3}\">{fileName}";
			}
		}
		string value2 = "";
		// The caption falls back to the entry's Title, then to Description6.
		string s3 = card.Caption ?? entry.Title ?? entry.Description6;
		s3 = StringHelpers.LowerFirstOrLast(s3, ValidationLevel.First, null);
		// One trailing "." or "!" is dropped because BuildFreeText appends its own "!", so "Try
		// it!" ends up as "Try it!" rather than "Try it!!".
		if (StringHelpers.EndsWithAny(s3, new string[2] { ".", "!" }))
			s3 = StringHelpers.RemoveLastChars(s3, 1);
		string value3 = StringHelpers.AppendOrDefault(StringHelpers.PrependIfNotEmpty(BuildFreeText(text, s3), ""), "", "");
		string value4 = string.Concat(
			"<font size=\"-1\">",
			StringHelpers.JoinSpan("", new[] { value, value2, value3 }),
			"</font>"
		);
		CardData args = card;
		args.Subtitle = value4;
		// The footer falls back to the entry key; ShowWithOptions passes the footer to
		// ShowCommandDialog as its key argument.
		args.Footer = card.Footer ?? entry.Key;
		return this.ShowWithOptions(args, text);
	}

	/// <summary>
	/// Stays null until UpgradeCommands first fills it, after which the same array is reused.
	/// </summary>
	private DevComponents.DotNetBar.Command[] CachedCommands;

	private DevComponents.DotNetBar.Command[] UpgradeCommands
	{
		get
		{
			return this.CachedCommands ?? (this.CachedCommands = new DevComponents.DotNetBar.Command[] { this.SecondaryCommand, this.TertiaryCommand });
		}
	}

	public TaggedValue2<object> ShowWithOptions(CardData card, string title = null)
	{
		string text = title;
		if (text == null)
		{
			text = BuildInfo2.BuildChannel;
		}
		return ShowCommandDialog(
			card.Title			?? "" + text,
			card.Subtitle		?? "", 
			UpgradeCommands, 
			(card.Style == 0 ? DevComponents.DotNetBar.eTaskDialogButton.Ok : 
				DialogHelpers.ToTaskButtons(card.Style, 
				DevComponents.DotNetBar.eTaskDialogButton.Cancel, 
				DevComponents.DotNetBar.eTaskDialogButton.Ok, 
				DevComponents.DotNetBar.eTaskDialogButton.Ok, 
				DevComponents.DotNetBar.eTaskDialogButton.Ok)), 
			card.Payload as System.Windows.Forms.IWin32Window, 
			card.Footer
		);
	}

	private static string BuildIntro(string template, string name)
	{
		string text = template;
		return FormatUtil.FormatArgs(text, new object[] { name + (StringHelpers.ContainsAnyIgnoreCase(template, new[] { "", "" }) ? "" : "") });
	}

	private static string BuildFreeText(string name, string msg = "remove this limitation and enable all features")
	{
		// The parts are joined with no separators: name "X" and msg "y" give "FreeXy!".
		return $"{"Free"}{name}{msg}!";
	}

	private TaggedValue2<object> ShowCommandDialog(string title, string text, DevComponents.DotNetBar.Command[] commands, DevComponents.DotNetBar.eTaskDialogButton buttons = DevComponents.DotNetBar.eTaskDialogButton.Ok, System.Windows.Forms.IWin32Window parent = null, string key = null)
	{
		var taskDialogInfo = new DevComponents.DotNetBar.TaskDialogInfo(AppServices.AppState.DialogTitle, (DevComponents.DotNetBar.eTaskDialogIcon)7, title, text, buttons, DevComponents.DotNetBar.eTaskDialogBackgroundColor.Blue);
		taskDialogInfo.Buttons = commands;
		// Only the exact Ok|Cancel combination clears the footer text.
		if (buttons == (DevComponents.DotNetBar.eTaskDialogButton.Ok | DevComponents.DotNetBar.eTaskDialogButton.Cancel))
		{
			taskDialogInfo.FooterText = "";
		}
		return this.ShowTaskDialog(taskDialogInfo, parent, key);
	}

	protected override void _demoTaskDialogInfo()
	{
		// A stage is given and licRequired is false, so this demo always takes the stage-dialog
		// path.
		this.ShowTrialNotice(null, Stage4.Professional, "", DevComponents.DotNetBar.eTaskDialogButton.Ok, null, null, false);
	}
}
