/*
 * Base for IInvocable command handlers: it reads the logger from LoggerBase.Current on every
 * access and leaves the invoke member to subclasses.
 */
using Microsoft.Extensions.Logging;

public abstract class LoggingHandlerBase: DataEntity, IInvocable {
    public virtual Microsoft.Extensions.Logging.ILogger Logger {
        get {return LoggerBase.Current;}
    }
    protected LoggingHandlerBase() {
    }
    public abstract Task<int> __n560eadc08b3e74d33891c126(System.CommandLine.Parsing.ParseResult parseResult, System.CommandLine.IConsole console, CancellationToken cancellationToken);
}
