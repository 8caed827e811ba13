/*
 * Adds the time since the last input to the base error report, and lets the nested loader pass its
 * stored error to the reporter's async handler.
 */
using System.Threading.Tasks;

public partial class ConfigurablePanel : ErrorReporter
{
    protected override ErrorReport BuildReport(object state)
    {
        ErrorReport report = base.BuildReport(state);
        report.Elapsed = SummaryOptions.ElapsedSince(Clock.Current.LastInput);
        return report;
    }

    private sealed partial class DataLoader
    {
        internal Task<ReportOutcome> StartLoadTask()
        {
            return _reporter.HandleAsync(_error);
        }
    }
}
