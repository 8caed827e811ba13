using Microsoft.Extensions.Logging;

public abstract class LoggingHandlerBase: DataEntity, IInvocable {
    public virtual Microsoft.Extensions.Logging.ILogger Logger {
        get {return LoggerBase.Current;}
    }
    protected LoggingHandlerBase() {
    }
}
