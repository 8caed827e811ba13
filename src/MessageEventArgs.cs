using System.Windows.Forms;

public sealed partial class MessageEventArgs
{
    private readonly Message vbt;

    public Message Message => vbt;

    /// <summary>Set by a handler to keep the message from being dispatched.</summary>
    public bool Handled { get; set; }
}
