// Stand-in for DevComponents.DotNetBar (a commercial WinForms control kit that no registry serves).
// Only the members the program calls. TaskDialog.Show hands on to WinForms' own System.Windows.Forms.TaskDialog, which
// shows plain text: the kit's text markup (<b>, <font ...>, <br/>) is dropped.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using WinFormsTaskDialog = System.Windows.Forms.TaskDialog;

namespace DevComponents.DotNetBar
{
    [Flags]
    public enum eTaskDialogButton { None = 0, Ok = 1, Yes = 2, No = 4, Cancel = 8, Retry = 16, Close = 32 }

    public enum eTaskDialogResult { None = 0, Ok = 1, Cancel = 2, Retry = 4, Yes = 6, No = 7, Close = 8, Custom1 = 10, Custom2 = 11, Custom3 = 12 }

    public enum eTaskDialogIcon { None = 0 }

    public enum eTaskDialogBackgroundColor { Default = 0, Silver = 1, Tan = 2, DarkBlue = 3, Blue = 4 }

    /// <summary>A command link of a task dialog; clicking it raises the handler given to the constructor.</summary>
    public class Command
    {
        private readonly EventHandler? executed;

        public Command(EventHandler executed) => this.executed = executed;

        public string? Name { get; set; }
        public string? Text { get; set; }
        public Image? Image { get; set; }

        internal void Execute() => executed?.Invoke(this, EventArgs.Empty);
    }

    public class TaskDialogInfo
    {
        public TaskDialogInfo(string title, eTaskDialogIcon icon, string header, string text, eTaskDialogButton buttons, eTaskDialogBackgroundColor color)
        {
            Title = title; Icon = icon; Header = header; Text = text; DialogButtons = buttons; DialogColor = color;
        }

        public string Title { get; set; }
        public eTaskDialogIcon Icon { get; set; }
        public string Header { get; set; }
        public string Text { get; set; }
        public eTaskDialogButton DialogButtons { get; set; }
        public eTaskDialogBackgroundColor DialogColor { get; set; }
        public Command[]? Buttons { get; set; }
        public string? FooterText { get; set; }
        public Image? FooterImage { get; set; }
    }

    public static class TaskDialog
    {
        private static TaskDialogPage? openPage;
        private static eTaskDialogResult closeResult;

        public static Image? CustomHeaderImage { get; set; }

        public static eTaskDialogResult Show(IWin32Window? owner, TaskDialogInfo info)
        {
            var page = new TaskDialogPage { Caption = info.Title, Heading = Plain(info.Header), Text = Plain(info.Text), AllowCancel = true };
            if (info.FooterText != null) page.Footnote = new TaskDialogFootnote(Plain(info.FooterText));
            var standard = new (eTaskDialogButton Flag, TaskDialogButton Button, eTaskDialogResult Result)[]
            {
                (eTaskDialogButton.Ok, TaskDialogButton.OK, eTaskDialogResult.Ok),
                (eTaskDialogButton.Yes, TaskDialogButton.Yes, eTaskDialogResult.Yes),
                (eTaskDialogButton.No, TaskDialogButton.No, eTaskDialogResult.No),
                (eTaskDialogButton.Cancel, TaskDialogButton.Cancel, eTaskDialogResult.Cancel),
                (eTaskDialogButton.Retry, TaskDialogButton.Retry, eTaskDialogResult.Retry),
                (eTaskDialogButton.Close, TaskDialogButton.Close, eTaskDialogResult.Close),
            };
            foreach (var entry in standard.Where(e => info.DialogButtons.HasFlag(e.Flag)))
                page.Buttons.Add(entry.Button);
            foreach (Command command in info.Buttons ?? Array.Empty<Command>())
            {
                var link = new TaskDialogCommandLinkButton(Plain(command.Text ?? command.Name ?? "")) { AllowCloseDialog = false };
                link.Click += (_, _) => command.Execute();
                page.Buttons.Add(link);
            }
            openPage = page;
            closeResult = eTaskDialogResult.None;
            try
            {
                TaskDialogButton pressed = owner is null ? WinFormsTaskDialog.ShowDialog(page) : WinFormsTaskDialog.ShowDialog(owner, page);
                foreach (var entry in standard)
                    if (pressed == entry.Button) return entry.Result;
                return closeResult;
            }
            finally { openPage = null; }
        }

        private static string? Plain(string? text) =>
            text is null ? null : System.Text.RegularExpressions.Regex.Replace(text.Replace("<br/>", "\n"), "<[^>]*>", "");

        /// <summary>Closes the dialog that is open, which then returns <paramref name="result"/>.</summary>
        public static void Close(eTaskDialogResult result)
        {
            if (openPage?.BoundDialog is not { } dialog) return;
            closeResult = result;
            dialog.Close();
        }
    }

    /// <summary>An item of a DotNetBar bar or menu.</summary>
    public class BaseItem
    {
        public bool Enabled { get; set; } = true;
        public BaseItem? Parent { get; set; }
        public Rectangle DisplayRectangle { get; set; }
        public Rectangle Bounds { get; set; }
        public object? ContainerControl { get; set; }
        public object? Owner { get; set; }

        public event EventHandler? MouseEnter;
        public event EventHandler? MouseLeave;
        public event MouseEventHandler? MouseDown;

        public object? GetOwner() => Owner;
    }

    public class ItemContainer : BaseItem { }

    public class ButtonItem : BaseItem { }
}
