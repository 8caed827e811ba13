using System.ComponentModel;

public partial interface IContextHolder
{
    AppSettings Settings { get; }

    ISynchronizeInvoke Invoker { get; }

    IAsyncInvoker GetSharedContext();
}
