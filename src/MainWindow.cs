public sealed partial class MainWindow : ServiceApplicationBase
{
	private readonly ConnectionProfile bqk = ConnectionProfile.ProfileTable;

	/// <summary>
	/// Holds the window constructed most recently. Current5 returns null until a window is built.
	/// </summary>
	private static MainWindow bql;

	public MainWindow(ClientRequest request) : base(request)
	{
		bql = this;
	}

	public override ConnectionProfile GetContext()
	{
		return bqk;
	}

	/// <summary>
	/// Each as-cast makes the call do nothing when the host's main window is not a MagnifierForm.
	/// </summary>
	protected internal override void OnBeforeStart(Progress progress)
	{
		(Services.Host.MainWindow as MagnifierForm)?.UpdateTitle(progress);
	}

	/// <summary>
	/// Top-most is suspended only when the base allows execution, so a refused call leaves it
	/// unchanged. OnAfterExecute restores it later.
	/// </summary>
	protected override bool CanExecute(StateChangedEventArgs args)
	{
		if (base.CanExecute(args))
		{
			(Services.Host.MainWindow as MagnifierForm)?.SuspendTopMost();
			return true;
		}
		return false;
	}

	protected override void OnAfterExecute(DataEnvelope envelope)
	{
		(Services.Host.MainWindow as MagnifierForm)?.ResumeTopMost();
	}

	public static MainWindow Current5
	{
		get
		{
			return bql;
		}
	}
}
