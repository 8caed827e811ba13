// A copy of IEventFilter from src/Contracts.cs (not built yet), for ErrorReporterBase; drop it when that file is built.
public interface IEventFilter : ILicenseHost
{
    bool ShouldInclude(ErrorInfo2 error, object sender, object state);
}
