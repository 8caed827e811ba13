/*
 * Extends the base error reporter so each created result carries an error code taken from the
 * current metric set's secondary value, while the nested runner reports its error without
 * cancellation.
 */
using System.Threading;
using System.Threading.Tasks;

public partial class LicenseInfoProvider : ErrorReporterBase
{
	private AppStartupBase Startup
	{
		get
		{
			return (AppStartupBase)Config;
		}
	}

	protected override ErrorReport CreateResult(object state)
	{
		var result = base.CreateResult(state);
		result.ErrorCode = ByteSize.ToLong(MetricSet.Current.Secondary);
		return result;
	}

	private sealed partial class TaskRunner
	{
		internal Task<SessionToken> RunAsync()
		{
			return Reporter.ReportErrorAsync(Error, default(CancellationToken));
		}
	}
}
