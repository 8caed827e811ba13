/*
 * Connects a command-line app to a generic host and tracks its lifecycle in State flags. It builds
 * the host through an overridable builder, and static members expose the host, its services and
 * its lifetime objects. PrepareHost hooks ApplicationStarted, Stopping and Stopped so that they
 * update the flags and call OnStarted, OnStopping and Shutdown. Exit requests stop an active host
 * with an exit code rather than exiting directly. Unhandled exceptions go through an IEventFilter
 * from the host's services when one is registered.
 */
using System;
using System.Collections.Generic;

using System.CommandLine.Invocation;

using System.ComponentModel;

using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.DependencyInjection;

using Microsoft.Extensions.FileSystemGlobbing;

using Microsoft.Extensions.Hosting;

public abstract partial class HostedCommandApp : AppLogger {
	/// <summary>
	/// Set by the constructor, so it holds the most recently constructed app; read through
	/// Current2.
	/// </summary>
	static HostedCommandApp instance;
	/// <summary>
	/// Filled lazily from host.Services by Services2; PrepareHost reads the field directly, so it
	/// must already be set by then.
	/// </summary>
	static IServiceProvider serviceProvider;
	HostingSettings configuration;
	/// <summary>
	/// Set to true when the application lifetime reports started; IsStarted also requires a host.
	/// </summary>
	static bool isStarted;
	static IHost host;
	/// <summary>
	/// HasHostedServices is true only while this count is above zero.
	/// </summary>
	int hostedServiceCount;
	static IHostApplicationLifetime appLifetime;
	static IHostLifetime hostLifetimeService;
	static ConsoleHostOptions cachedOptions;

	public static HostedCommandApp Current2 {
		get => instance;
	}

	/// <summary>
	/// The first access copies host.Services into the cache and throws if host is still null.
	/// </summary>
	public static IServiceProvider Services2 => serviceProvider ?? (serviceProvider = host.Services);

	protected HostedCommandApp(string[] args, HostingSettings config, SyncState appState = default) : base(args, config, appState) => instance = this;

	/// <summary>
	/// Casting through object defers the type check to run time; the result is cached after the
	/// first access.
	/// </summary>
	public override HostingSettings Options => configuration ?? (configuration = (HostingSettings)(object)base.Options);

	public static bool IsStarted => host is not null && isStarted;

	/// <summary>
	/// True while either Starting or Started is set; Terminate and StopHostAsync use it to decide
	/// whether a host must be stopped.
	/// </summary>
	public bool IsHostActive => host is not null && (State & (global::Options.Starting | global::Options.Started)) != 0;

	public static IHost Host2 => host;

	public bool HasHostedServices => HostedServiceCount > 0;

	protected int HostedServiceCount {
		get => hostedServiceCount;
		private set => hostedServiceCount = value;
	}

	public static IHostApplicationLifetime AppLifetime {
		get => appLifetime;
	}

	public static IHostLifetime HostLifetime {
		get => hostLifetimeService;
	}

	/// <summary>
	/// A missing registration leaves the cache null, so the lookup repeats on every access.
	/// </summary>
	public static ConsoleHostOptions ConsoleOptions => cachedOptions ?? (cachedOptions = (ConsoleHostOptions)Services2.GetService(typeof(ConsoleHostOptions)));

	protected sealed override void ConfigureServices(CommandInput input, IServiceCollection services) {
		RefCursor scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

		try {
			// Initializing covers both the base configuration and the host configuration, and it
			// is cleared before OnServicesConfigured runs.
			State |= global::Options.Initializing;

			base.ConfigureServices(input, null);
			ConfigureHost(input.Context, services);

			State &= ~global::Options.Initializing;

			OnServicesConfigured(new HostedCommandInput(input, host));
		}
		finally {
			scope.Exit();
		}
	}

	public virtual IHostBuilder CreateHostBuilder() {
		RefCursor scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

		try {
			// The adapter is built from a fresh hosting environment and AppConfiguration;
			// ConfigureHostBuilder can then add settings before the builder is returned.
			HostBuilderAdapter hostBuilder = new(HostEnvironment.CreateHostingEnvironment(), AppConfiguration);

			ConfigureHostBuilder(hostBuilder);

			return hostBuilder;
		}
		finally {
			scope.Exit();
		}
	}

	private void PrepareHost(InvocationContext context) {
		RefCursor scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

		try {
			// Registered as factories, so Services2 and host are read when a binding is resolved,
			// not now.
			context.BindingContext.AddService<IServiceProvider>((_) => Services2);
			context.BindingContext.AddService<IHost>((_) => host);
			appLifetime = serviceProvider.GetRequiredService<IHostApplicationLifetime>();
			hostLifetimeService = serviceProvider.GetRequiredService<IHostLifetime>();

			appLifetime.ApplicationStarted.Register(() => {
				// Set before the logging scope opens, so IsStarted turns true even if OnStarted
				// throws.
				isStarted = true;

				RefCursor startedScope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

				try {
					State = EnumHelpers.SetFlags(State, global::Options.Starting | global::Options.Started, global::Options.Started);

					OnStarted();
				}
				finally {
					startedScope.Exit();
				}
			});

			appLifetime.ApplicationStopping.Register(() => {
				RefCursor stoppingScope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

				try {
					OnStopping(null);
				}
				finally {
					stoppingScope.Exit();
				}
			});

			appLifetime.ApplicationStopped.Register(() => {
				RefCursor stoppedScope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

				try {
					// Clearing Started lets IsHostActive drop to false once the host has stopped,
					// before Shutdown runs.
					State &= ~global::Options.Started;

					Shutdown();
				}
				finally {
					stoppedScope.Exit();
				}
			});
		}
		finally {
			scope.Exit();
		}
	}

	protected virtual void OnServicesConfigured(HostedCommandInput input) {
		RefCursor scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), "-", null, true, null, null);

		try {
		}
		finally {
			scope.Exit();
		}
	}

	/// <summary>
	/// Returning false makes PrepareAsync skip the host, dispose it and shut down.
	/// </summary>
	protected virtual bool ShouldStartHost(StepResult step) {
		RefCursor scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), "-", null, true, null, null);

		try {
			return true;
		}
		finally {
			scope.Exit();
		}
	}

	void WaitForAppToEnd() {
		using CounterScope scope = CreateCounterScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

		try {
			// Blocks this thread on the stopping token's handle; any exception is swallowed so
			// that OnStopping still runs.
			appLifetime.ApplicationStopping.WaitHandle.WaitOne();
		}
		catch {
		}

		OnStopping();
	}

	/// <summary>
	/// Parameterless hook called after the stopping wait; it is separate from the single-argument
	/// OnStopping used by the lifetime callbacks.
	/// </summary>
	protected virtual void OnStopping() { }

	protected virtual void ConfigureServices(HostBuilderContext context, IServiceCollection services) { }

	protected virtual void OnHostStarting(IHost startingHost) {
		RefCursor scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

		try {
		}
		finally {
			scope.Exit();
		}
	}

	/// <summary>
	/// Same steps as the ApplicationStarted callback registered in PrepareHost.
	/// </summary>
	void PublishAppLifetimeStarted() {
		isStarted = true;

		RefCursor scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

		try {
			State = EnumHelpers.SetFlags(State, global::Options.Starting | global::Options.Started, global::Options.Started);
			OnStarted();
		}
		finally {
			scope.Exit();
		}
	}

	protected virtual void OnStarted() {
		RefCursor scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

		try {
		}
		finally {
			scope.Exit();
		}
	}

	void PublishAppLifetimeStopping() {
		RefCursor scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

		try {
			OnStopping(null);
		}
		finally {
			scope.Exit();
		}
	}

	void PublishAppLifetimeStopped() {
		RefCursor scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

		try {
			State &= ~global::Options.Started; Shutdown();
		}
		finally {
			scope.Exit();
		}
	}

	/// <summary>
	/// Sealed so that subclasses cannot replace this shutdown hook; it only opens and closes a
	/// logging scope.
	/// </summary>
	protected sealed override void OnShuttingDown(CancelEventArgs e = null) {
		RefCursor scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), "-", null, true, null, null);

		try {
		}
		finally {
			scope.Exit();
		}
	}

	protected sealed override void OnStarting() {
		RefCursor scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), "-", null, true, null, null);

		try {
		}
		finally {
			scope.Exit();
		}
	}

	/// <summary>
	/// With no active host this returns a completed task, so stopping does nothing.
	/// </summary>
	protected internal Task StopHostAsync(CancellationToken cancellationToken = default) => IsHostActive ? host.StopAsync(cancellationToken) : Task.CompletedTask;

	protected virtual void ConfigureHostBuilder(IHostBuilder builder) {
		RefCursor scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

		try {
			// Scope validation and build-time validation are on only in the Development
			// environment.
			builder.UseDefaultServiceProvider((context, options) =>
				options.ValidateScopes = options.ValidateOnBuild = context.HostingEnvironment.IsDevelopment());
		}
		finally {
			scope.Exit();
		}
	}

	protected virtual void OnHostServicesConfiguring(HostBuilderContext context, IServiceCollection services) {
		RefCursor scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), "-", null, true, null, null);

		try {
		}
		finally {
			scope.Exit();
		}
	}

	protected virtual void OnHostServicesConfigured(HostBuilderContext context, IServiceCollection services) {
		RefCursor scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), "-", null, true, null, null);

		try {
		}
		finally {
			scope.Exit();
		}
	}

	protected virtual void OnServicesRegistered(HostBuilderContext context, IServiceCollection services) {
		RefCursor scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), "-", null, true, null, null);

		try {
		}
		finally {
			scope.Exit();
		}
	}

	void ConfigureAppConfiguration(HostBuilderContext HostingEnvironment, IServiceCollection services) {
		RefCursor scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

		try {
			// Collects plugin assemblies from two path lists and lets each configurator found in
			// them register services; the HashSet keeps an assembly matched by several patterns
			// from configuring twice.
			PluginLoaderOptions builder = new();

			if(builder.IsInitialized)
				PluginPathRegistry.AddPaths(builder, new[] { HostingEnvironment.HostingEnvironment.ContentRootPath });

			HashSet<Assembly> assemblies = new();

			if(builder.SecondaryPaths.Count > 0) {
				foreach(string pattern in builder.SecondaryPaths) {
					foreach(string fileName in builder.Include2.GetResultsInFullPath(pattern)) {
						// The assembly name is the file name without extension, for example Foo
						// from plugins/Foo.dll; an assembly already loaded under that name is
						// reused instead of being loaded again.
						AssemblyName assemblyName = new(Path.GetFileNameWithoutExtension(fileName));

						if(AssemblyLookup.TryFindLoaded(AssemblyLoadContext.Default, assemblyName, out Assembly assembly))
							_ = assemblies.Add(assembly);
						else {
							assembly = AssemblyLoadContext.Default.LoadFromAssemblyPath(fileName);
							_ = assemblies.Add(assembly);
						}
					}
				}
			}

			if(builder.PrimaryPaths.Count > 0) {
				foreach(string pattern in builder.PrimaryPaths) {
					// Primary-path matches go through PluginAssemblyLoader, and files it returns
					// null for are dropped.
					foreach(Assembly assembly in builder.Exclude2.GetResultsInFullPath(pattern).Select(path => PluginAssemblyLoader.LoadAssembly(builder, path)).Where(P => P != null))
						_ = assemblies.Add(assembly);
				}
			}

			// AssemblySelector turns each assembly into configurators; null entries are skipped.
			foreach(IHostConfigurator hostConfiguration in assemblies.SelectMany(builder.AssemblySelector).Where(B => B != null))
				hostConfiguration.ConfigureHost(HostingEnvironment, services);

			OnPluginsLoaded(builder);
		}
		finally {
			scope.Exit();
		}
	}

	protected virtual void OnPluginsLoaded(IFilterOptions OptionConfigurations) {
		RefCursor scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

		try {
		}
		finally {
			scope.Exit();
		}
	}

	/// <summary>
	/// With an active host, Exiting is set, the exit code is stored in Environment.ExitCode, and
	/// the host stop is started without waiting for it; behaviour applies only on the base path.
	/// </summary>
	public void Terminate(ResultCode2 enforcedReturn = default, ExportMode behaviour = default) {
		if(IsHostActive) {
			State |= global::Options.Exiting;

			Environment.ExitCode = ResultCode2.ToInt(enforcedReturn);
			StopHostAsync();
		}
		else
			base.RequestExit(enforcedReturn, behaviour);
	}

	public override void RequestExit(ResultCode2 returnCode = default, ExportMode behaviour = default) => Terminate(returnCode, behaviour);

	protected override void OnUnhandledException(object sender, ErrorInfo2 context) {
		RefCursor scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

		try {
			// Handled exceptions are always marked, whether or not a filter exists.
			if(context.IsHandled)
				AddState(global::Options.HandlingExitCodeBehaviour);

			var   host=HostedCommandApp.Host2;
			var   services=host?.Services;
			// No host, or no registered IEventFilter, falls through to the base handling.
			var   exitBehaviour = services?.GetService<IEventFilter>();

			if (exitBehaviour != null) {
				LogCriticalException(context.Error, context.IsHandled);

				bool include = exitBehaviour.ShouldInclude(context, sender, null);

				// Exits with code Two only when the exception is unhandled and the filter includes
				// it; a handled exception is logged and nothing more.
				if(!context.IsHandled & include) {
					AddState(global::Options.HandlingExitCodeBehaviour);
					RequestExit(ResultCode2.Two, default);
					return;
				}
			}
			else
				base.OnUnhandledException(sender, context);
		}
		finally {
			scope.Exit();
		}
	}
}
