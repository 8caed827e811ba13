/*
 * Adds per-provider minimum-level filter rules to a logging builder, in one of two modes. When
 * MinimumLevel is set, that one level is applied to each provider whose sink is enabled and also
 * as a default rule for all providers. Otherwise the levels come from
 * Factory.RecentFolders.LogLevels, and only three provider rules are added. Each rule uses a null
 * category, so it covers every category of its provider.
 */
#pragma warning disable SA1400
#pragma warning disable IDE1006
#pragma warning disable CA2254 // Definitely correct, but constant messages are intended!
#pragma warning disable SA1601

using Microsoft.Extensions.Logging;

public partial class AppLogger
{
    protected virtual void ConfigureFilters(ILoggingBuilder loggingBuilder)
    {
        // The scope returned by EnterLogScope is disposed when the method returns.
        using var __ = EnterLogScope();

        var runTimeDefinitions = Options.Logging;

        // Configure local logging functionality, using present data.
        if (MinimumLevel != null) {
            if (runTimeDefinitions.FileSink.AnyEnabled)
                loggingBuilder.AddFilter<ZLogger.Providers.ZLoggerConsoleLoggerProvider>(null, MinimumLevel.Value);
            if (ShouldFilterLevel) loggingBuilder.AddFilter<RollingCategoryFileLoggerProvider>(null, MinimumLevel.Value);
            if (runTimeDefinitions.EventSink.AnyEnabled)
                loggingBuilder.AddFilter<Microsoft.Extensions.Logging.EventSource.EventSourceLoggerProvider>(null, MinimumLevel.Value);

            if (PlatformInfo.Windows)
                if (runTimeDefinitions.DebugSink.AnyEnabled)
                    loggingBuilder.AddFilter<Microsoft.Extensions.Logging.EventLog.EventLogLoggerProvider>(null, MinimumLevel.Value);

            if (runTimeDefinitions.ErrorSink.AnyEnabled)
                loggingBuilder.AddFilter<FilteredNullLoggerProvider>(null, MinimumLevel.Value);

            // A rule with no provider type is the default for every provider that has no more
            // specific rule.
            loggingBuilder.AddFilter(null, MinimumLevel.Value);
        } else
        {
            // This branch adds no rule for the event source or event log providers, and no default
            // rule for all providers.
            var loggingConfiguration = Factory.RecentFolders.LogLevels;

            if (runTimeDefinitions.FileSink.AnyEnabled)
                loggingBuilder.AddFilter<ZLogger.Providers.ZLoggerConsoleLoggerProvider>(null, loggingConfiguration.MicrosoftLevel);
            // When CategoryFilter has no text, the third value passed to EnumHelpers.Min is
            // LogLevel.None, so the console sink's filter level plays no part.
            if (ShouldFilterLevel)
                loggingBuilder.AddFilter<RollingCategoryFileLoggerProvider>(
                    null,
                    EnumHelpers.Min(
                        loggingConfiguration.DefaultLevel,
                        LogLevel.None,
                        StringHelpers.HasText(CategoryFilter) ? runTimeDefinitions.ConsoleSink.FilterLevel : LogLevel.None));
            if (runTimeDefinitions.ErrorSink.AnyEnabled)
                loggingBuilder.AddFilter<FilteredNullLoggerProvider>(null, loggingConfiguration.SystemLevel);
        }
    }
}
