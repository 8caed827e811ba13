// The rest of LicenseInfoProvider (src/LicenseInfoProvider.cs): its filter, as DefaultErrorReporter's, takes every
// error, and the fields its report runner sends.
public partial class LicenseInfoProvider
{
	public override bool ShouldInclude(ErrorInfo2 error, object? sender, object? state) => true;

	private sealed partial class TaskRunner
	{
		internal ErrorReporterBase Reporter;

		internal Exception Error;
	}
}
