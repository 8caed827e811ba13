/// <summary>
/// Runs the shared async request pipeline with an ErrorReport request and a SessionToken result,
/// while subclasses decide through ShouldInclude which errors qualify.
/// </summary>
public abstract class ErrorReporterBase : AsyncRunnerBase<ErrorReport, SessionToken>, IEventFilter, ILicenseHost
{
    public abstract bool ShouldInclude(ErrorInfo2 error, object? sender, object? state);
    /// <summary>
    /// The state is read as the exception, so anything that is not an Exception leaves
    /// ExceptionChain null; base gets null because its version ignores state.
    /// </summary>
    protected override ErrorReport CreateResult(object? state)
    {
        ErrorReport report = base.CreateResult(null);
        report.ExceptionChain = state as System.Exception;
        // This is the runtime's version from Environment.Version, not the OS version.
        report.AppVersion = System.Environment.Version;
        return report;
    }
    /// <summary>
    /// Passes the exception as the run state.
    /// </summary>
    public System.Threading.Tasks.Task<SessionToken> ReportErrorAsync(System.Exception exception, System.Threading.CancellationToken cancellationToken = default) => base.RunAsync(exception, default(System.Threading.CancellationToken));
}
