/*
 * Abstract base for command handlers that subclasses complete by implementing InvokeAsync.
 */
using System.CommandLine.Invocation;

public abstract class CommandHandlerBase : HandlerBase, ICommandHandler
{
    protected CommandHandlerBase()
    {
    }

    public abstract Task<int> InvokeAsync(InvocationContext context);
}
