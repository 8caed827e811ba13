/*
 * Starts the application and gives the host its windows, dialog and settings. The static
 * constructor fills request and defaultSettings before any instance exists, so the private
 * constructor can pass defaultSettings to the base and GetFrame can build MainWindow from request.
 * Run creates the one stored instance and starts it, and Instance2 returns null until then. The
 * about dialog, frame and parser options are each built on first use and reused after that. During
 * startup, OnInitialize installs a SharedHost before the base step runs, and OnInitialized
 * registers the choice filters before its base step.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ColorPickerPro;

public sealed class AppHost3 : AppStartupBase
{
	private static ClientRequest request;

	private static DefaultAppSettings defaultSettings;

	private static AppHost3 instance;

	private MainWindow mainWindow;

	private ParserOptions parserOptions;

	private AboutDialog aboutDialog;

	protected override Form GetMainWindow(IServiceProvider services)
	{
		return MagnifierForm.Instance;
	}

	public override AboutDialog CreateRenderer()
	{
		return aboutDialog ?? (aboutDialog = new AboutDialog());
	}

	public override Icon AppIcon
	{
		get
		{
			return ProgramIcon.ExecutableIcon;
		}
	}

	internal static Assembly CoreAssembly
	{
		get
		{
			return AssemblyResolver.ownAssembly;
		}
	}

	public static void Run(string[] args)
	{
		instance = new AppHost3(args);
		instance.RunApplication();
	}

	private AppHost3(string[] args)
		: base(args, defaultSettings)
	{
	}

	public static AppHost3 Instance2
	{
		get
		{
			return instance;
		}
	}

	public override MainWindow GetFrame()
	{
		return mainWindow ?? (mainWindow = new MainWindow(request));
	}

	protected override string Prefix
	{
		get
		{
			return request.Endpoint;
		}
	}

	public override ParserOptions Factory
	{
		// Settings are loaded on the first read only. Later reads return the cached object and do
		// not load again.
		get => parserOptions ?? (parserOptions = AppSettings5.LoadAll<ParserOptions, ReaderOptions, DefaultSettings, PlainControl>(true, null, null, null, null));
	}

	protected override void OnInitialize(HostBuilderWrapper builder)
	{
		Services.SetActive(new SharedHost());
		base.OnInitialize(builder);
	}

	protected internal override void OnInitialized(CancellationToken ct)
	{
		RegisterChoiceFilters();
		base.OnInitialized(ct);
	}

	private void RegisterChoiceFilters()
	{
		// The filter lambdas read ConnectionProfile.ProfileTable on each call. The loggedEvent
		// assignments instead copy the cmm value that exists when this method runs.
		FlagChoiceList.DefaultFlagsFactory = () => (Capabilities)0x1FFFF;
		EnumComboBox<Stage2>.valueFilter = p => ConnectionProfile.ProfileTable.AlgorithmCatalog.IsSupported(p);
		EnumComboBox<Stage2>.loggedEvent = ConnectionProfile.ProfileTable.cmm;
		nt.gcz = () => ConnectionProfile.ProfileTable.AlgorithmCatalog.cmv;
		EnumComboBox<FeatureFlags>.valueFilter = p => ConnectionProfile.ProfileTable.AlgorithmCatalog.IsSupported(PackedFormat.GetFormat(p));
		EnumComboBox<FeatureFlags>.loggedEvent = ConnectionProfile.ProfileTable.cmm;
	}

	static AppHost3()
	{
		// The static constructor runs before Run or the instance constructor, so both static
		// fields are set before base(args, defaultSettings) uses them.
		ClientRequest clientRequest = new ClientRequest(Defaults.DefaultOptions, (Mask)7)
		{
			AllowRetry = true
		};
		request = clientRequest;
		DefaultAppSettings settings = new DefaultAppSettings
		{
			IsVerbose = true,
			IsEnabled = false,
			IsQuiet = false
		};
		defaultSettings = settings;
	}
}
