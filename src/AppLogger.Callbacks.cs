/*
 * Private AppLogger callbacks that shape console log lines, filter log levels, add JSON
 * configuration files and drive one command-line invocation. ConfigureFormatters builds prefix and
 * suffix templates for a ZLogger plain-text formatter, and FormatLogLine and FormatSuffix fill
 * them for each entry. The directive middleware stores the context, checks unmatched tokens and
 * configures services, then either shuts down or executes the command. Execution repeats while the
 * result asks for help, and the run ends with PrepareAsync, OnShuttingDown and OnStarting. The
 * Starting and Executing flags in State are cleared and set around these steps.
 */
using System;
using System.CommandLine.Binding;
using System.CommandLine.Help;
using System.CommandLine.Invocation;
using System.CommandLine.Parsing;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Configuration.Json;
using Microsoft.Extensions.Logging;
using ZLogger;
using ZLogger.Formatters;

public abstract partial class AppLogger : IHostConfiguration, ILogger
{
    private static void ConfigureFormatters(PlainTextZLoggerFormatter formatter)
    {
        // The five formatted holes, 0 to 4, line up with the argument order in FormatLogLine:
        // color, timestamp, level, category, event id. Holes 1 and 2 carry decoded format strings.
        var prefix = new MessageTemplateHandler(11, 5);
        prefix.AppendFormatted(0, 0, null);
        prefix.AppendFormatted(1, 0, Decoder2.Decode(""));
        prefix.AppendLiteral(Decoder2.Decode(""));
        prefix.AppendFormatted(2, 0, Decoder2.Decode(""));
        prefix.AppendLiteral(Decoder2.Decode(""));
        prefix.AppendFormatted(3, 0, null);
        prefix.AppendLiteral(Decoder2.Decode(""));
        prefix.AppendFormatted(4, 0, null);
        prefix.AppendLiteral("\r\n");
        formatter.SetPrefixFormatter(prefix, FormatLogLine);

        // One hole, filled by FormatSuffix with a decoded string, followed by CRLF.
        var suffix = new MessageTemplateHandler(2, 1);
        suffix.AppendFormatted(0, 0, null);
        suffix.AppendLiteral("\r\n");
        formatter.SetSuffixFormatter(suffix, FormatSuffix);
    }

    private static void FormatLogLine(in MessageTemplate template, in LogInfo info)
    {
        string color = null;
        var category = StringSegment.FromString(info.Category.Name);
        // The first matching rule picks the color: Error and above is red, Warning is yellow,
        // Debug and below is dark gray, and a category with a decoded prefix is magenta. An
        // Information entry in any other category stays uncolored here.
        if (info.LogLevel >= LogLevel.Error)
        {
            color = AnsiColor.Red;
        }
        else if (info.LogLevel == LogLevel.Warning)
        {
            color = AnsiColor.Yellow;
        }
        else if (info.LogLevel <= LogLevel.Debug)
        {
            color = AnsiColor.DarkGray;
        }
        else if (StringHelpers.StartsWithOrdinal(info.Category.Name, Decoder2.Decode("")))
        {
            color = AnsiColor.Magenta;
        }

        // The ??= operators keep any level color. A category starting with this decoded prefix
        // defaults to white and loses the prefix plus one separator character. Every other
        // category defaults to dark gray.
        if (StringHelpers.StartsWithOrdinal(info.Category.Name, Decoder2.Decode("")))
        {
            color ??= AnsiColor.White;
            // The strict comparison means the category is sliced only when at least one character
            // remains after the prefix and separator.
            if (category.Length > Decoder2.Decode("").Length + 1)
            {
                category = category.SliceFrom(Decoder2.Decode("").Length + 1);
            }
        }
        else
        {
            color ??= AnsiColor.DarkGray;
        }

        template.Format(color, info.Timestamp, info.LogLevel, category, info.EventId);
    }

    private static void FormatSuffix(in MessageTemplate template, in LogInfo info)
    {
        template.Format(Decoder2.Decode(""));
    }

    private static bool IsLevelEnabled(string category, LogLevel level)
    {
        // A level passes when the sink's level for the category is at or below it. If the category
        // is overridden, Current.MinimumLevel must also not exceed it. Example: sink Debug,
        // overridden, MinimumLevel Warning, so Information is rejected.
        if (global::LoggingSettings.Instance.DebugSink.GetLevel(category, out bool overridden) <= level)
        {
            if (overridden)
            {
                return !(Current.MinimumLevel > level);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns a ref so callers can update the shared counter in place.
    /// </summary>
    private static ref int LogCallCountRef() => ref logCallCount;

    private static void AddOptionalJsonFile(IConfigurationBuilder builder, string fileName, ErrorLevel? flags, DirectoryEntry directory)
    {
        // A null flags value adds no source. The file is optional unless Required is set, and it
        // reloads only when ReloadOnChange is set. FileProvider is cleared so that
        // ResolveFileProvider can build one from the joined path.
        if (flags.HasValue)
        {
            builder.AddJsonFile(
                (JsonConfigurationSource source) =>
                {
                    source.FileProvider = null;
                    source.Path = FilePath.ToStringOrEmpty(FilePath.JoinString(((PathEntryBase)directory).PathValue, fileName));
                    source.Optional = (flags.Value & ErrorLevel.Required) == 0;
                    source.ReloadOnChange = (flags.Value & ErrorLevel.ReloadOnChange) == ErrorLevel.ReloadOnChange;
                    source.ResolveFileProvider();
                });
        }
    }

    private void ConfigureLoggingSection(ILoggingBuilder builder, IConfiguration configuration)
    {
        // A null configuration passes a null section.
        ConfigureLogging(builder, configuration?.GetSection(Decoder2.Decode("")));
    }

    private static IInvocationResult GetInvocationResult(InvocationContext context) => context.InvocationResult;

    private static ParseResult GetParseResult(InvocationContext context) => context.ParseResult;

    async Task IHostConfiguration.RunDirectiveMiddleware(InvocationContext context, Func<InvocationContext, Task> next)
    {
        using var scope = CreateCounterScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);
        InvocationContext = context;
        // If the instance cannot be acquired, proceed stays false and the run falls through to
        // MarkStopping and shutdown.
        var proceed = TryAcquireInstance();
        if (proceed)
        {
            context.BindingContext.AddService<BindingContext>(_ => context.BindingContext);
            // If unmatched tokens are allowed, all parse errors, joined by "; ", are logged as a
            // warning only when reporting is on. If they are not allowed, the errors are always
            // logged as an error and help is written.
            if (context.ParseResult.UnmatchedTokens.Count > 0)
            {
                proceed = Options.Parsing.AllowUnmatchedTokens;
                if (!proceed || Options.Parsing.ReportUnmatchedTokens)
                {
                    var message = string.Concat(
                        Decoder2.Decode(""),
                        CollectionExtensions.JoinToString(context.ParseResult.Errors, "; ", error => error.Message, default(IntegerRange<int>), false, null),
                        ".",
                        proceed ? "" : Decoder2.Decode(""));
                    LogInformation(message, proceed ? LogLevel.Warning : LogLevel.Error, default, null, null);
                }
                if (!proceed)
                {
                    try
                    {
                        // Help width is unlimited when output is redirected, the console width on
                        // Windows, and otherwise 100. Any failure while writing help is swallowed
                        // so that shutdown still happens.
                        new HelpBuilder(context.Console, context.Console.IsOutputRedirected ? int.MaxValue : PlatformInfo.Windows ? Console.WindowWidth : 100).Write(CommandLine.RootCommand);
                    }
                    catch
                    {
                    }
                }
            }
        }

        if (proceed)
        {
            var input = new CommandInput(Arguments, (string[])UnmatchedTokens, context);
            if (proceed = CanRun(input))
            {
                // Interlocked.Exchange hands the pending services over once and leaves the field
                // null.
                ConfigureServices(input, Interlocked.Exchange(ref services, null));
            }
        }
        else
        {
            MarkStopping();
        }

        // Starting is cleared on every path, before either stopping or executing.
        State &= ~global::Options.Starting;
        if (!proceed || IsTerminating)
        {
            OnStopping(null);
            Shutdown();
            return;
        }

        // The revision is bumped only for runs that go on to execution.
        Factory.RecentFolders.Revision++;
        var invoker = new ActionInvoker(context, next);
        if (ShouldProcess(invoker))
        {
            State |= global::Options.Executing;
            await ExecuteCommandAsync(invoker).ConfigureAwait(true);
            State &= ~global::Options.Executing;
        }
        else
        {
            // A skipped run still records a StepResult, with zero attempts and no exit code, so
            // PrepareAsync always receives a state.
            invoker.State = new StepResult(invoker.Invocation, 0, null);
        }

        await PrepareAsync(invoker.State).ConfigureAwait(true);
        OnShuttingDown(null);
        OnStarting();
    }

    private async Task<int> ExecuteCommandAsync(ActionInvoker invoker)
    {
        using var scope = CreateCounterScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);
        var attempt = 0;
        var exitCode = 0;
        LevelResult result;
        // Each pass runs in its own counter scope labeled with its attempt index, and exitCode
        // keeps the last pass's value.
        do
        {
            using (CreateCounterScope(Decoder2.Decode(""), $"{Decoder2.Decode("")}[{attempt}]", null, null, true, null, null))
            {
                result = new LevelResult(invoker.Invocation, attempt++);
                result.ExitCode = exitCode = await invoker.InvokeAsync().ConfigureAwait(true);
                OnBeforeExecute(result);
            }
        }
        while (result.ShowHelp);

        // Attempt equals the number of invocations. For example, one ShowHelp retry leaves it at
        // 2.
        invoker.State = new StepResult(invoker.Invocation, attempt, exitCode);
        return exitCode;
    }
}
