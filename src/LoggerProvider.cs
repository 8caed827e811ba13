using Microsoft.Extensions.Logging;

public class LoggerProvider : NullCategoryLogger
{
    public LoggerProvider(ILoggerFactory loggerFactory) : base(loggerFactory)
    {
    }
}
