/// <summary>
/// An error reporter whose filter accepts every error, whatever the sender or state.
/// </summary>
public sealed class DefaultErrorReporter : ErrorReporterBase
{
    public override bool ShouldInclude(ErrorInfo2 error, object? sender, object? state) => true;
}
