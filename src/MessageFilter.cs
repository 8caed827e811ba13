/*
 * An application-wide message filter. It raises MessageReceived for the message ids it watches,
 * and a handler can swallow a message by setting Handled. It registers itself with Application
 * during construction, but only when it has at least one id and registration is requested; the
 * WindowMessage constructor always requests it.
 */
using System;
using System.Linq;
using System.Windows.Forms;

/// <see cref="IMessageFilter"/>
public sealed class MessageFilter:IMessageFilter {
    public MessageFilter(EventHandler<MessageEventArgs> handler, WindowMessage[] messages) {
        messageIds = messages.Select(message => (int)message).ToArray();
        Initialize(true, handler);
    }
    /// <see cref="Application.AddMessageFilter(IMessageFilter)"/>
    public MessageFilter( int[] messageIds, bool register=true, EventHandler<MessageEventArgs>? handler = null) { 
        this.messageIds = messageIds;Initialize(register, handler);
    }
    int[] messageIds = Array.Empty<int>();
    void Initialize(bool register = false, EventHandler<MessageEventArgs>? handler = null)
    {
        // The non-short-circuit & still needs both parts true: a null or empty id array means the
        // filter is never added.
        if (messageIds?.Length > 0 & register) Application.AddMessageFilter(this);
        if (handler is not null) MessageReceived += handler;
    }
    EventHandler<MessageEventArgs>? messageReceived;
    public event EventHandler<MessageEventArgs>? MessageReceived { add => messageReceived += value; remove => messageReceived -= value; }
    public bool PreFilterMessage(ref Message message) {
        // Ids are found by linear search; returning Handled as true removes the message from
        // further dispatch, while unwatched messages always pass.
        if (Array.IndexOf(messageIds, message.Msg) > -1) {
            var args = new MessageEventArgs(message);messageReceived?.Invoke(this, args);
            return args.Handled;
        }return false;
    }
}
/// <see cref="EventArgs"/>
public sealed partial class MessageEventArgs:EventArgs {
    public MessageEventArgs(Message message)=>vbt=message;
}
