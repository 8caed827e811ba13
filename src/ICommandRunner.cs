/*
 * Runs one parsed command inside a generic host. When System.CommandLine invokes a runner, it
 * calls OnParsed and registers itself as ICommandRunner.Current without running anything yet.
 * CommandHostService.StartAsync then captures Current, so registration must come before the host
 * starts; if a runner was captured, the BackgroundService base runs ExecuteAsync, which calls
 * PrepareAsync, then RunCommandAsync, then may terminate the app.
 */
using System.CommandLine;
using System.CommandLine.Parsing;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;

public interface ICommandRunner : IInvocable {
    public static ICommandRunner instance;

    Task RunCommandAsync(CancellationToken cancellationToken);

    public static ICommandRunner Current {
        get => instance;
        private set {
            // When a runner is already registered, it is passed to ThrowHelper.ThrowOptional; if
            // that call returns, the new value replaces it.
            if (instance != null) ThrowHelper.ThrowOptional<ICommandRunner>(instance, null, null, null);
            instance = value;
        }
    }

    /// <summary>
    /// No-op by default; implementers override it for setup that must finish before RunCommandAsync
    /// starts.
    /// </summary>
    Task PrepareAsync() {
        return Task.CompletedTask;
    }

    internal async Task ExecuteAsync(CancellationToken cancellationToken) {
        // The scope wraps all three steps and is disposed only after the optional Terminate call.
        using var scope = AppLogger.CreateCounterScope();
        await PrepareAsync().ConfigureAwait(false);
        await RunCommandAsync(cancellationToken).ConfigureAwait(false);
        if (HostedCommandApp.IsStarted && IsRoot) HostedCommandApp.Current2.Terminate(default(ResultCode2), ExportMode.None);
    }

    /// <summary>
    /// Defaults to false, so ExecuteAsync calls Terminate only for runners that override IsRoot to
    /// true.
    /// </summary>
    bool IsRoot => false;

    /// <summary>
    /// Only records the parse: it calls OnParsed inside a log scope, registers this runner and
    /// returns a completed task with a fixed value; the command itself runs later through
    /// CommandHostService.
    /// </summary>
    Task<int> IInvocable.__n560eadc08b3e74d33891c126(ParseResult parseResult, IConsole console, CancellationToken cancellationToken) {
        using var try_catch_scope = AppLogger.EnterLogScope();
        OnParsed(parseResult, console);
        Current = this;
        return Task.FromResult(2147448695);
    }

    void OnParsed(ParseResult parseResult, IConsole console) {
    }
}

public sealed class CommandHostService : BackgroundService, IEnumeratorSource<CommandHostService> {
    private static CommandHostService instance;
    private static CommandHostService Current {
        set {
            if (instance != null) ThrowHelper.ThrowOptional<CommandHostService>(instance, null, null, null);
            instance = value;
        }
    }

    /// <summary>
    /// Every construction goes through the same guard as ICommandRunner.Current.
    /// </summary>
    public CommandHostService() {
        Current = this;
    }

    private ICommandRunner runner = null;

    protected sealed override Task ExecuteAsync(CancellationToken stoppingToken) {
        // With no runner captured, this finishes at once instead of calling into a null.
        return runner?.ExecuteAsync(stoppingToken) ?? Task.CompletedTask;
    }

    public sealed override Task StartAsync(CancellationToken cancellationToken) {
        // Current is read at start time; when it is null the base StartAsync is skipped, so
        // ExecuteAsync never runs, and StopAsync below likewise skips the base.
        if ((runner = ICommandRunner.Current) != null) return base.StartAsync(cancellationToken);
        return Task.CompletedTask;
    }

    public sealed override Task StopAsync(CancellationToken cancellationToken) {
        if (runner != null) return base.StopAsync(cancellationToken);
        return Task.CompletedTask;
    }
}
