/*
 * Provides the startup host that a frame application plugs into. The constructor records the
 * instance as the process-wide current one and installs tooltip-backed hooks for control text,
 * control images and combo box fonts. Most lifecycle overrides open a log scope, may run the base
 * step, then delegate to the frame returned by the abstract GetFrame, and exit the scope in a
 * finally block. Settings, product info and version are loaded lazily on first access and cached
 * in fields. RestoreWindow un-minimizes a form from any thread.
 */
using System;
using System.Collections.Generic;
using System.CommandLine;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Text.Json.Serialization;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public abstract partial class AppStartupBase : ApplicationHost, IProfileHolder
{
	/// <summary>
	/// Set by the constructor, so it holds the most recently constructed instance;
	/// ServiceApplicationBase falls back to it when no startup is passed.
	/// </summary>
	private static AppStartupBase current;
	private Icon appIcon;
	private DisplayItem productInfo;
	private Version assemblyVersion;
	private AppDataLocations appDataLocations;
	private AboutDialog aboutDialog;
	private TrialNoticeDialogs noticeDialogs;

	public static AppStartupBase Current4 => current;

	protected AppStartupBase(string[] args, DefaultAppSettings settings)
		: base(args, settings)
	{
		current = this;
		// From here on, availability checks report false for every feature.
		FeatureGate.AvailabilityCheck = () => false;
		ControlHooks.TextSetterFactory = () => TooltipManager.defaultInstance.SetTargetTextOnly;
		// The image hook stores the image in the control's tooltip content, then refreshes that
		// target so the new image is used.
		ControlHooks.ImageSetterFactory = () => (control, image) =>
		{
			TooltipManager.defaultInstance.GetOrCreateContent(control).Image = image;
			TooltipManager.defaultInstance.RefreshTarget(control);
		};
		TextCapturingComboBox.DefaultFontFactory = () => ScreenHelper.CreateFont(8f, FontStyle.Regular);
	}

	public override AppDataLocations Factory
	{
		// Loaded once on first read and cached; later reads reuse the same instance without
		// reloading.
		get => appDataLocations ?? (appDataLocations = AppSettings5.LoadAll<AppDataLocations, DefaultOptions, TooltipOptions, ExtraOptions>(true, null, null, null, null));
	}

	protected ApplicationBase HostApp => GetFrame();

	/// <summary>
	/// HostApp and every delegating override below call this on each use rather than caching its
	/// result.
	/// </summary>
	public abstract ApplicationBase GetFrame();

	SettingsContainer IProfileHolder.ProfileSettings => Factory;

	ApplicationBase IProfileHolder.Host
	{
		get
		{
			return HostApp;
		}
	}

	public override DisplayItem ProductInfo
	{
		get
		{
			// Cached after the first read, so later changes to the frame's Product are not picked
			// up.
			return productInfo ?? (productInfo = HostApp.Product);
		}
	}

	public override Version AssemblyVersion
	{
		get
		{
			return assemblyVersion ?? (assemblyVersion = HostApp.Environment.AsVersion);
		}
	}

	public virtual Icon AppIcon
	{
		get
		{
			return appIcon;
		}
	}

	/// <summary>
	/// Lets the base build the command, has the frame hide its internal options, then hides one
	/// more option by name; when FindOption returns null the command is left as it is.
	/// </summary>
	protected override void ConfigureRootCommand(RootCommand command)
	{
		RefCursor scope = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);
		try
		{
			base.ConfigureRootCommand(command);
			HostApp.HideInternalOptions(command);
			Option option = CommandOptionLookup.FindOption(command, Decoder2.Decode(""));
			if (option != null)
			{
				option.IsHidden = true;
			}
		}
		finally
		{
			scope.Exit();
		}
	}

	/// <summary>
	/// The frame registers its properties only after the base has removed the excluded options, so
	/// it works on the filtered dictionary.
	/// </summary>
	protected override void RemoveExcludedOptions(Dictionary<string, (PropertyInfo, CliOption)> options)
	{
		RefCursor scope = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);
		try
		{
			base.RemoveExcludedOptions(options);
			HostApp.RegisterProperties(options);
		}
		finally
		{
			scope.Exit();
		}
	}

	[CliOption("", "", "")]
	[JsonPropertyName("")]
	public string ProductName { get; set; }

	[CliOption("", "", "")]
	[JsonPropertyName("")]
	public string CompanyName { get; set; }

	[CliOption("", "", "")]
	[JsonPropertyName("")]
	public bool ShowSplash { get; set; }

	[CliOption("", "", "")]
	[JsonPropertyName("")]
	public string SupportUrl { get; set; }

	[CliOption("", "", "")]
	public int? HighDpiMode { get; set; }

	/// <summary>
	/// Maps the nullable integer option onto the WinForms enum, giving null when it is absent or
	/// undefined. Example: 1 casts to a defined mode and is returned; 99 is not defined and yields
	/// null.
	/// </summary>
	protected sealed override System.Windows.Forms.HighDpiMode? HighDpiSetting
	{
		get
		{
			if (!HighDpiMode.HasValue)
			{
				return null;
			}
			System.Windows.Forms.HighDpiMode mode = (System.Windows.Forms.HighDpiMode)HighDpiMode.Value;
			if (!Enum.IsDefined(mode))
			{
				return null;
			}
			return mode;
		}
	}

	protected override void ConfigureProviders(ILoggingBuilder builder)
	{
		RefCursor scope = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);
		try
		{
			base.ConfigureProviders(builder);
			HostApp.ConfigureLogging(builder);
		}
		finally
		{
			scope.Exit();
		}
	}

	protected override void ConfigureLogging(ILoggingBuilder builder)
	{
		RefCursor scope = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);
		try
		{
			base.ConfigureLogging(builder);
			HostApp.ConfigureLogFilters(builder);
		}
		finally
		{
			scope.Exit();
		}
	}

	/// <summary>
	/// Sealed, so the start phase always comes from the frame's Initialize applied to the parsed
	/// input.
	/// </summary>
	protected sealed override StartPhase GetStartPhase(CommandInput input)
	{
		RefCursor scope = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);
		try
		{
			return HostApp.Initialize(input);
		}
		finally
		{
			scope.Exit();
		}
	}

	/// <summary>
	/// Unlike the neighbouring overrides, this one does not call the base, so only the frame
	/// registers host services here.
	/// </summary>
	protected override void ConfigureHostServices(HostBuilderContext context, IServiceCollection services)
	{
		RefCursor scope = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);
		try
		{
			HostApp.ConfigureServices(context, services);
		}
		finally
		{
			scope.Exit();
		}
	}

	/// <summary>
	/// Wraps the native handle and routes the work through the virtual OnInitialize, which derived
	/// hosts can override while still reaching the base Initialize.
	/// </summary>
	protected sealed override void Initialize(NativeHandle handle)
	{
		OnInitialize(new HostBuilderWrapper(handle));
	}

	protected virtual void OnInitialize(HostBuilderWrapper host)
	{
		RefCursor scope = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), "-", null, true, null, null);
		try
		{
			base.Initialize(host);
		}
		finally
		{
			scope.Exit();
		}
	}

	protected override bool ShouldProcess(ActionInvoker invoker)
	{
		RefCursor scope = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);
		try
		{
			return HostApp.ShouldInvoke(invoker);
		}
		finally
		{
			scope.Exit();
		}
	}

	protected override StartPhase ComputeState(StepResult result, StartPhase phase)
	{
		RefCursor scope = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);
		try
		{
			return HostApp.OnFinalize(result, phase);
		}
		finally
		{
			scope.Exit();
		}
	}

	protected internal override void OnInitialized(CancellationToken cancellationToken)
	{
		RefCursor scope = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);
		try
		{
			base.OnInitialized(cancellationToken);
			// After base initialization, the assembly holding SharedResources and the derived
			// host's own assembly are added to the HTML renderer adapter's reference list.
			Assembly assembly = typeof(JALRERIX.LEGACY.SharedResources).Assembly;
			Assembly assembly2 = GetType().Assembly;
			HtmlRenderer.Adapters.RAdapter.References.Add(assembly);
			HtmlRenderer.Adapters.RAdapter.References.Add(assembly2);
		}
		finally
		{
			scope.Exit();
		}
	}

	protected sealed override void OnStarting2()
	{
		RefCursor scope = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);
		try
		{
			// Tooltip enablement and delay are copied from the roaming options before the frame's
			// validated startup runs.
			TooltipManager.isEnabled = Factory.GetServerOptions().TooltipsEnabled;
			TooltipManager.showDelayMs = Factory.GetServerOptions().TooltipsDelay;
			HostApp.RunValidatedStartup();
		}
		finally
		{
			scope.Exit();
		}
	}

	protected override void FlushRuntime()
	{
		RefCursor scope = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);
		try
		{
			base.FlushRuntime();
		}
		finally
		{
			scope.Exit();
		}
	}

	protected override void OnStopping(CancelEventArgs e = null)
	{
		RefCursor scope = AppLogger.EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);
		try
		{
			// The base stopping step runs first; the frame's shutdown handler then gets Flags2 and
			// the same cancel arguments, which may be null.
			base.OnStopping(e);
			HostApp.OnShutdown(Flags2, e);
		}
		finally
		{
			scope.Exit();
		}
	}

	/// <summary>
	/// Both dialog holders are created once on first request and then reused.
	/// </summary>
	public override AboutDialog CreateRenderer()
	{
		return aboutDialog ?? (aboutDialog = new AboutDialog());
	}

	public virtual TrialNoticeDialogs Theme
	{
		get
		{
			return noticeDialogs ?? (noticeDialogs = new TrialNoticeDialogs());
		}
	}

	/// <summary>
	/// A null state means the main window, while a non-null object that is not a Form is ignored.
	/// Off the UI thread the method re-invokes itself on the form's thread. It restores a form only
	/// when it is both minimized and visible, and it swallows exceptions from each step.
	/// </summary>
	public void RestoreWindow(object state)
	{
		Form form = default(Form);
		if (state != null)
		{
			Form form2 = state as Form;
			form = form2;
			if (form == null)
			{
				return;
			}
		}
		try
		{
			if (form == null)
			{
				form = MainWindow;
			}
			if (form != null && form.InvokeRequired)
			{
				// Passing the resolved form means the marshalled call does not look up MainWindow
				// again.
				form.Invoke(new Action(() => RestoreWindow(form)));
				return;
			}
		}
		catch
		{
		}
		try
		{
			if (!(form?.WindowState == FormWindowState.Minimized) || !form.Visible)
			{
				return;
			}
		}
		catch
		{
			return;
		}
		try
		{
			form.WindowState = FormWindowState.Normal;
		}
		catch
		{
		}
	}
}
