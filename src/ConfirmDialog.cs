using System.Threading.Tasks;
using System.Windows.Forms;

/// <summary>
/// The licence dialog of <see cref="DialogCommandHandler"/>: asks for a key until the licence service activates it
/// (<see cref="DialogOutcome.Success"/>) or the user leaves: Cancel gives <see cref="DialogOutcome.Cancel"/>, No leaves
/// without cancelling (the handler then opens the product's page).
/// </summary>
public sealed class ConfirmDialog : IDisposable
{
    public enum DialogMode
    {
        Backup,
        Restore,
        Retry,
    }

    [Flags]
    public enum DialogOutcome
    {
        None = 0,
        Success = 1,
        Cancel = 2,
    }

    private readonly DialogCommandHandler resolver;
    private readonly IWin32Window window;

    public ConfirmDialog(DialogCommandHandler resolver, DialogMode mode, IWin32Window window)
    {
        this.resolver = resolver;
        this.window = window;
    }

    public LoadResult Result { get; private set; }

    public DialogOutcome Outcome { get; private set; }

    public void ShowDialog()
    {
        string message = Decoder2.Decode("");
        while (true)
        {
            TaggedValue2<string> input = InputDialog.ShowInput(message, new TextPrompt(Decoder2.Decode("")), DialogIcon.YesNoCancel, null, window);
            if (input.Kind != global::DialogOutcome.Yes)
            {
                Outcome = input.Kind == global::DialogOutcome.No ? DialogOutcome.None : DialogOutcome.Cancel;
                return;
            }

            if (!ResolverBase.TryOpen(input.Value, ClientSession.Instance, out TicketCode code, out ConnectionState kind))
            {
                message = $"{Decoder2.Decode("")}{kind}";
                continue;
            }

            Result = Task.Run(() => resolver.ResolveAsync(code)).GetAwaiter().GetResult();
            if (Result?.IsSuccess == true)
            {
                Outcome = DialogOutcome.Success;
                return;
            }

            message = Result?.Message;
        }
    }

    public void Dispose()
    {
    }
}
