/*
 * Drives application startup and shutdown, and is the configuration the command-line host calls
 * back into. The constructor publishes the instance as the static current one and stores the
 * arguments and settings. RunApplication then calls OnBeforeInitialize, BuildCommandLine and
 * Finish in that order. BuildCommandLine applies cultures, hooks unhandled exceptions and runs an
 * AppHost over the arguments. Its callback binds parsed values onto this instance, builds the host
 * environment, configures the host and executes the command. Flag changes go through the State
 * setter, which locks on syncRoot and logs each change; most methods run inside a log scope that
 * is closed in a finally block.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders.Physical;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.CommandLine;
using System.CommandLine.Binding;
using System.CommandLine.Invocation;
using System.CommandLine.Parsing;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Environments = Microsoft.Extensions.Hosting.Environments;

public abstract partial class AppLogger : IHostConfiguration, Microsoft.Extensions.Logging.ILogger
{
	public static AppLogger Current => current;

	public static string[] Arguments => arguments;

	public SyncState Mode => mode;

	protected AppLogger(string[] args, AppSettings4 appSettings, SyncState initialMode = default)
	{
		// Must be created before anything else because the State setter, used a few lines below,
		// locks on it.
		syncRoot = new Lock();
		minimumLevel = DefaultLevel;
		System.Threading.Thread.CurrentThread.Name = nameof(System.Threading);
		var scope = EnterLogScope("", "", null, null, true, null, null);
		try
		{
			State |= global::Options.Initializing;
			current = this;
			arguments = args;
			mode = initialMode;
			if (appSettings.IsActive)
			{
				var registry = new MessageRegistry();
				// The registry becomes the process-wide default and is also kept on this instance;
				// when settings are inactive the field stays null.
				HostServices.Default = registry;
				this.hostServices = registry;
			}
			settings = appSettings;
		}
		finally
		{
			scope.Exit();
		}
	}

	public virtual AppSettings4 Options => settings;

	/// <summary>
	/// Falls back to HostServices.Default on first read when the constructor created no registry,
	/// and caches that value in the field.
	/// </summary>
	public HostServices Services => this.hostServices ?? (this.hostServices = HostServices.Default);

	protected virtual void RunApplication()
	{
		var scope = EnterLogScope("", "", null, null, true, null, null);
		try
		{
			OnBeforeInitialize();
			BuildCommandLine();
			Finish();
		}
		finally
		{
			scope.Exit();
		}
	}

	protected void BuildCommandLine()
	{
		var scope = EnterLogScope("", "", null, null, true, null, null);
		try
		{
			SetContentRootResolver();
			ApplyCulture(Options.Defaults, Options.Overrides);
			// Hooked only outside design time. An exception object that is not an Exception is
			// logged as critical and sets Faulted. If the process is terminating, the exit code is
			// written directly; otherwise an exit is requested.
			if (!Options.IsDesignTime) AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
			{
				var handlerScope = EnterLogScope("", "", null, null, true, null, null);
				try
				{
					if (e.ExceptionObject is Exception ex)
					{
						HandleUnhandledException(sender, new ErrorInfo2(ex) { IsHandled = e.IsTerminating });
						return;
					}
					LogCriticalMessage(nameof(LogCriticalMessage), default, null, null, "", "", 42);
					AddState(global::Options.Faulted);
					if (e.IsTerminating)
						Environment.ExitCode = ResultCode2.ToInt(ResultCode2.Two);
					else RequestExit(ResultCode2.Two);
				}
				finally
				{
					handlerScope.Exit();
				}
			};
			// The toggle handed to AppHost is chosen by Options.Load.IsIncluded.
			CommandLine = new AppHost(this, EnumHelpers.Select(ToggleState.Off, Options.Load.IsIncluded, ToggleState.On));
			// Runs once parsing is done, in a fixed order: bind values, build the environment that
			// host configuration uses, configure the host, then execute. HandleParseResult runs
			// the same sequence.
			CommandLine.Run(arguments, result =>
			{
				var runScope = EnterLogScope("", "", null, null, true, null, null);
				try
				{
					BindOptions(result);
					hostEnvironment = CreateHostEnvironment();
					ConfigureHost(null);
					ExecuteCommand();
				}
				finally
				{
					runScope.Exit();
				}
			});
		}
		finally
		{
			scope.Exit();
		}
	}

	private void ExecuteCommand()
	{
		var scope = EnterLogScope("", "", null, null, true, null, null);
		try
		{
			if (AppSettings5.ReadFlags(out var location))
				OnHostCompleted(location);

			// The configuration fills ServiceAddress only for AppSettings3 options and only when
			// it is still null, so an explicit value is kept.
			configuration = CreateConfiguration();
			if (Options is AppSettings3 settings) settings.ServiceAddress ??= configuration[nameof(AppSettings3.ServiceAddress)];
			ApplyConfiguration(configuration);
			OnCommandExecuting();
		}
		finally
		{
			scope.Exit();
		}
	}

	protected virtual void OnCommandExecuting()
	{
		var scope = EnterLogScope("", "", "-", null, true, null, null);
		scope.Exit();
	}

	private AppHostEnvironment CreateHostEnvironment()
	{
		var scope = EnterLogScope("", "", null, null, true, null, null);
		try
		{
			// The environment name defaults to Production when Label is null. ApplicationName is
			// the first non-empty of RootName and the entry assembly name, or "" if both are
			// missing.
			var H = ContentRoot;
			return new()
			{
				EnvironmentName = Options.Label ?? Environments.Production,
				ContentRootPath = ((PathEntryBase)H).FullPath,
				ApplicationName = StringHelpers.FirstNonEmpty(RootName, System.Reflection.Assembly.GetEntryAssembly()?.GetName().Name) ?? "",
				ContentRootFileProvider = H.CreatePhysicalFileProvider(ExclusionFilters.Sensitive)
			};
		}
		finally
		{
			scope.Exit();
		}
	}

	public bool IsTerminating => (State & global::Options.Terminating) != 0;

	/// <summary>
	/// Setting true adds the Cancelled flag and setting false clears it; other flags are left
	/// untouched.
	/// </summary>
	[JsonPropertyName("")]
	public bool IsCancelled
	{
		get
		{
			return (State & global::Options.Cancelled) != 0;
		}
		set
		{
			if (value)
				State |= global::Options.Cancelled;
			else State &= ~global::Options.Cancelled;
		}
	}

	/// <summary>
	/// Sets Cancelled and Terminating in one assignment, so the setter logs a single change.
	/// </summary>
	public virtual void MarkStopping()
	{
		State |= global::Options.Cancelled | global::Options.Terminating;
	}

	public Options State
	{
		get => state;
		// The diff is logged only when EnumHelpers.Diff reports a change, but the new value is
		// stored in every case. Example: added A and nothing removed gives "abort+[A]". Added A
		// and removed B gives "abort+[A] -[B]". Removed B alone gives "abort-[B]".
		protected set
		{
			lock (syncRoot)
			{
				if ((int)EnumHelpers.Diff(state, value, out var removed, out var added) > 0)
				{
					string change = (int)removed <= 0 ? $"+[{added}]" : $"{((int)added > 0 ? $"+[{added}] " : "")}-[{removed}]";
					var scope = EnterLogScope(nameof(LogCriticalMessage), "A", null, "abort" + change, true, null, null);
					scope.Exit();
				}
				state = value;
			}
		}
	}

	public void AddState(Options e) => State |= e;

	protected virtual void OnBeforeInitialize()
	{
		var scope = EnterLogScope("", "", null, null, true, null, null);
		scope.Exit();
	}

	/// <summary>
	/// Sets the process-wide defaults, which apply to threads that have not set their own culture.
	/// </summary>
	protected virtual void ApplyCulture(Locale culture, Locale uiCulture)
	{
		var scope = EnterLogScope("", "", null, null, true, null, null);
		try
		{
			System.Globalization.CultureInfo.DefaultThreadCurrentCulture = Locale.ToCulture(culture);
			System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = Locale.ToCulture(uiCulture);
		}
		finally
		{
			scope.Exit();
		}
	}

	private void SetContentRootResolver()
	{
		// Reads Current each time it is called, so the resolver follows whichever instance is
		// current at that moment.
		DirectoryEntry.PathProvider = () => ((PathEntryBase)Current.BaseDirectory).FullPath;
	}

	protected virtual bool CanRun(CommandInput input)
	{
		var scope = EnterLogScope("", "", "-", null, true, null, null);
		try
		{
			return true;
		}
		finally
		{
			scope.Exit();
		}
	}

	protected virtual void ConfigureServices(CommandInput input, IServiceCollection serviceCollection)
	{
		var scope = EnterLogScope("", "", "-", null, true, null, null);
		scope.Exit();
	}

	/// <summary>
	/// Passing args marks the app Cancelled; calling with no argument marks it Terminating.
	/// </summary>
	protected virtual void OnStopping(CancelEventArgs args = null)
	{
		var scope = EnterLogScope("", "", null, null, true, null, null);
		try
		{
			State |= args != null ? global::Options.Cancelled : global::Options.Terminating;
		}
		finally
		{
			scope.Exit();
		}
	}

	protected virtual void Shutdown()
	{
		var scope = EnterLogScope("", "", null, null, true, null, null);
		try
		{
			MarkStopping();
			FlushRuntime();
		}
		finally
		{
			scope.Exit();
		}
	}

	/// <summary>
	/// LastRun is always set to startedAt, and FirstRun only while it still holds the default
	/// timestamp. The save step runs when ShouldSave is null or returns true, and any exception it
	/// throws is swallowed.
	/// </summary>
	protected virtual void FlushRuntime()
	{
		var scope = EnterLogScope("", "", null, null, true, null, null);
		try
		{
			Factory.User.LastRun = startedAt;
			if (UnixTimestamp.Equal(Factory.User.FirstRun, UnixTimestamp.Default))
				Factory.User.FirstRun = startedAt;
			if (Options.Serialization.ShouldSave?.Invoke() ?? true)
			{
				try
				{
					Factory.IsValid2();
				}
				catch
				{
				}
			}
		}
		finally
		{
			scope.Exit();
		}
	}

	/// <summary>
	/// Clears the Invoking flag set by the middleware. When not loaded, with a zero exit code and a
	/// console window, it prints an empty line and waits for Enter before disposing.
	/// </summary>
	private void Finish()
	{
		var scope = EnterLogScope("", "", null, null, true, null, null);
		try
		{
			State &= ~global::Options.Invoking;
			if (!IsLoaded)
			{
				if (exitCode == 0 && ConsoleHelper.HasConsoleWindow)
				{
					System.Console.WriteLine("");
					System.Console.ReadLine();
				}
			}
			DisposeResources();
			OnFinished();
		}
		finally
		{
			scope.Exit();
		}
	}

	/// <summary>
	/// Disposes the host before calling OnDisposing, so overrides run after the host is gone.
	/// </summary>
	private void DisposeResources()
	{
		var scope = EnterLogScope("", "", null, null, true, null, null);
		try
		{
			disposableHost?.Dispose();
			OnDisposing();
		}
		finally
		{
			scope.Exit();
		}
	}

	protected virtual void OnDisposing()
	{
		var scope = EnterLogScope("", "", "-", null, true, null, null);
		scope.Exit();
	}

	protected virtual void OnFinished()
	{
		var scope = EnterLogScope("", "", "-", null, true, null, null);
		scope.Exit();
	}

	public AppHost CommandLine
	{
		get => commandLine;
		private set => commandLine = value;
	}

	private RootCommand RootCommand
	{
		set => rootCommand = value;
	}

	public InvocationContext InvocationContext
	{
		get => invocationContext;
		private set => invocationContext = value;
	}

	public ParseResult ParseResult
	{
		get => parseResult;
		private set => parseResult = value;
	}

	protected object Target => this;

	string IHostConfiguration.Description => ProductInfo?.Name ?? "";

	IConsole IHostConfiguration.Console => ConsoleProvider;

	protected virtual IConsole ConsoleProvider => null;

	public IReadOnlyList<string> UnmatchedTokens
	{
		get => unmatchedTokens;
		private set => unmatchedTokens = value;
	}

	private void HandleParseResult(ParseResult result)
	{
		var scope = EnterLogScope("", "", null, null, true, null, null);
		try
		{
			BindOptions(result);
			hostEnvironment = CreateHostEnvironment();
			ConfigureHost(null);
			ExecuteCommand();
		}
		finally
		{
			scope.Exit();
		}
	}

	/// <summary>
	/// Copies parsed values onto this instance's own properties, since Target is this. ModelBinder
	/// is used when IsFiltered is set and ModelBinderCache otherwise. isBound is set only when a
	/// root command result exists, while unmatched tokens are stored and OnBound is called in every
	/// case.
	/// </summary>
	private void BindOptions(ParseResult result)
	{
		var scope = EnterLogScope("", "", null, null, true, null, null);
		try
		{
			ParseResult = result;
			if (result.RootCommandResult != null)
			{
				var bindingContext = new BindingContext(result, ConsoleProvider);
				if (Options.Load.IsFiltered)
				{
					new ModelBinder(Target.GetType()).UpdateInstance<object>(Target, bindingContext);
				}
				else
				{
					var binder = new ModelBinderCache(Target.GetType());
					binder.UpdateInstance<object>(Target, bindingContext);
				}
				isBound = true;
			}
			UnmatchedTokens = result.UnmatchedTokens.ToArray();
			OnBound(result);
		}
		finally
		{
			scope.Exit();
		}
	}

	protected virtual void OnBound(ParseResult result)
	{
		var scope = EnterLogScope("", "", "-", null, true, null, null);
		scope.Exit();
	}

	/// <summary>
	/// Stores the context and creates the service collection on first use. It registers the
	/// context, binding context and console as singletons. The invocation result and parse result
	/// are transients that read the context when resolved. The log scope closes as soon as next
	/// returns its task.
	/// </summary>
	Task IHostConfiguration.RunInvocationMiddleware(InvocationContext context, Func<InvocationContext, Task> next)
	{
		var scope = EnterLogScope("", "", null, null, true, null, null);
		try
		{
			InvocationContext = context;
			ServiceCollection collection = services ?? (services = new ServiceCollection());
			collection.AddSingleton<InvocationContext>(context);
			collection.AddSingleton<BindingContext>(context.BindingContext);
			collection.AddSingleton<IConsole>(context.Console);
			collection.AddTransient<IInvocationResult>(_ => context.InvocationResult);
			collection.AddTransient<ParseResult>(_ => context.ParseResult);
			State |= global::Options.Invoking;
			return next(context);
		}
		finally
		{
			scope.Exit();
		}
	}

	/// <summary>
	/// Always adds Hosted to the kind configured in the load options.
	/// </summary>
	AccessFlags IHostConfiguration.Features => Options.Load.Kind | AccessFlags.Hosted;

	/// <summary>
	/// Wraps the exception with its invocation context and sends it to the same handler that
	/// process-level exceptions use.
	/// </summary>
	void IHostConfiguration.HandleException(Exception exception, InvocationContext context)
	{
		var scope = EnterLogScope("", "", null, null, true, null, null);
		try
		{
			HandleUnhandledException(this, new ContextualError(exception, context));
		}
		finally
		{
			scope.Exit();
		}
	}

	protected virtual IEnumerable<CliCommandBase> GetCustomMiddleware()
	{
		var scope = EnterLogScope("", "", "-", null, true, null, null);
		try
		{
			return Array.Empty<CliCommandBase>();
		}
		finally
		{
			scope.Exit();
		}
	}

	protected virtual IEnumerable<CliCommandBase> FilterMiddleware(IEnumerable<CliCommandBase> commands)
	{
		var scope = EnterLogScope("", "", "-", null, true, null, null);
		try
		{
			return commands;
		}
		finally
		{
			scope.Exit();
		}
	}

	/// <summary>
	/// With no Declared, Referenced or Custom bit set, the source is empty. Scanned commands come
	/// first, custom ones are appended, and FilterMiddleware sees the combined sequence last. The
	/// concatenation is lazy, so scanning happens only when the caller enumerates the result.
	/// </summary>
	IEnumerable<CliCommandBase> IHostConfiguration.CreateCommandSource()
	{
		var scope = EnterLogScope("", "", null, null, true, null, null);
		try
		{
			LoadOptions load = Options.Load;
			IEnumerable<CliCommandBase> commands = Enumerable.Empty<CliCommandBase>();
			if ((load.Mode & (Sequence.Declared | Sequence.Referenced)) != 0)
			{
				// Scans this type's assembly, with the Declared and Referenced bits choosing what
				// to include. Hidden commands are shown only when loading is filtered.
				var scanner = new AssemblyCommandScanner(GetType().Assembly, (load.Mode & Sequence.Declared) != 0, (load.Mode & Sequence.Referenced) != 0, load.Assemblies);
				scanner.ShowHidden = Options.Load.IsFiltered;
				commands = commands.Concat(scanner);
			}
			if ((load.Mode & Sequence.Custom) != 0)
			{
				commands = commands.Concat(GetCustomMiddleware());
			}
			return FilterMiddleware(commands);
		}
		finally
		{
			scope.Exit();
		}
	}

	/// <summary>
	/// Empty hook; overrides can adjust the root command.
	/// </summary>
	protected virtual void ConfigureRootCommand(RootCommand command)
	{
		var scope = EnterLogScope("", "", "-", null, true, null, null);
		scope.Exit();
	}
}
