// The rest of LicenseInfoProvider (src/LicenseInfoProvider.cs): its filter, as DefaultErrorReporter's, takes every
// error and hands it to its report runner, which sends it before the crash handler ends the program.
public partial class LicenseInfoProvider
{
	public override bool ShouldInclude(ErrorInfo2 error, object? sender, object? state)
	{
		try
		{
			new TaskRunner { Reporter = this, Error = error.Error }.RunAsync().Wait(TimeSpan.FromSeconds(10));
		}
		catch (AggregateException)
		{
		}
		return true;
	}

	private sealed partial class TaskRunner
	{
		internal ErrorReporterBase Reporter;

		internal Exception Error;
	}
}
