using System.Text.Json.Serialization;

public class AppSettings3 : HostingSettings
{
	public AppSettings3() : base()
	{
		_autoStart = true;
		Overrides = Locale.FromCulture(Locale.InstalledUi);
		IsActive = true;
	}

	[JsonPropertyName("PreferWinformWindow")]
	public bool AutoStart
	{
		get => _autoStart;
		init => _autoStart = value;
	}

	[JsonPropertyName("IsStartupSou")]
	public bool ShowDialogs { get; set; }

	[JsonPropertyName("ShowLauncher")]
	public bool ReportErrors { get; set; } = true;

	/// <summary>The address of the web service that error reports, update checks and licence activations go to; none by default.</summary>
	public string ServiceAddress { get; set; }

	[JsonPropertyName("ShowJobsView")]
	public bool PersistState { get; set; } = true;

	[JsonPropertyName("IsAppKernel")]
	public bool EnableTracing { get; init; } = true;

	private bool _autoStart;
}
