public abstract class CommandHandlerBase : HandlerBase, ICommandHandler
{
    protected CommandHandlerBase()
    {
    }
}
