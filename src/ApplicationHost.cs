using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using ServiceRegistration = Microsoft.Extensions.DependencyInjection.ServiceDescriptor;

/// <summary>
/// Provides a base class for hosting a Windows Forms application.
/// </summary>
public abstract class ApplicationHost : AppHost2
{
    private static ApplicationHost _instance = null!;
    private static HashSet<Type>? _formsBeingCreated;
    private HostForm? _hostForm;
    private bool tpl;
    private AppPath? dsb;
    private Version? dsd;

    private bool tpj => _isShuttingDownCalled;

    /// <summary>
    /// Gets the running <see cref="ApplicationHost"/> instance.
    /// </summary>
    public static ApplicationHost Instance => _instance;

    /// <summary>
    /// Initializes a new instance of the <see cref="ApplicationHost"/> class.
    /// </summary>
    /// <param name="args">The command-line arguments passed to the application.</param>
    /// <param name="options">The Windows Forms options of the application.</param>
    protected ApplicationHost(string[] args, AppOptions options) : base(args, options, SyncState.Synchronized)
    {
        _instance = this;
    }

    /// <inheritdoc />
    protected sealed override ApplicationContextBase CreateHost()
    {
        if (Dispatcher == null)
        {
            (Options as AppOptions)?.ApplyDpiSettings(HighDpiSetting);
            Dispatcher = UiDispatcher.Instance;
            ConfigureDispatcher(Dispatcher);
        }

        return Dispatcher;
    }

    /// <summary>
    /// Gets the dispatcher that runs work on the Windows Forms UI thread.
    /// </summary>
    protected UiDispatcher? Dispatcher
    {
        get;
        private set;
    }

    /// <summary>
    /// Gets a value indicating whether a message loop exists on the current thread
    /// or has been started by this host.
    /// </summary>
    public sealed override bool IsStartable => System.Windows.Forms.Application.MessageLoop || ((StateFlags & HostFlags.MessageLoopRunning) != 0 && !tpj);

    /// <inheritdoc />
    protected sealed override void OnHostServicesConfigured(HostBuilderContext context, IServiceCollection services)
    {
        // Copy all existing services
        base.OnHostServicesConfigured(context, services);

        // Automatically detect available forms implementing IStartupService
        System.Type type = typeof(IStartupService);
        foreach (ServiceRegistration registration in GetClientServices()) // Preserve all existing custom service registrations
        {
            services.Add(registration);

            // Detect forms with payload and register them as IStartupService as well
            // Preserve existing service descriptor instance type, only override the service type
            if (type.IsAssignableFrom(registration.ImplementationType ?? registration.ImplementationInstance?.GetType() ?? registration.ServiceType))
            {
                ServiceDescriptor? addServiceDescriptor = null;

                // Added as instance
                if (registration.ImplementationInstance is not null)
                    addServiceDescriptor = new ServiceDescriptor(type, registration.ImplementationInstance);

                // Added by factory callback
                else if (registration.ImplementationFactory is not null)
                    addServiceDescriptor = new ServiceDescriptor(type, registration.ImplementationFactory, registration.Lifetime);

                // Added by implementation type
                else if (registration.ImplementationType is not null)
                    addServiceDescriptor = new ServiceDescriptor(type, registration.ImplementationType, registration.Lifetime);

                // One of the calls matched
                if (addServiceDescriptor is not null)
                    services.Add(addServiceDescriptor);
            }
        }

        // Hook up custom handler
        ConfigureHostServices(context, services);
    }

    /// <summary>
    /// Configures the services used by the host.
    /// </summary>
    /// <param name="context">Context and configuration for the host being built.</param>
    /// <param name="services">The <see cref="IServiceCollection"/> used to store and configure services available to the host.</param>
    protected virtual void ConfigureHostServices(HostBuilderContext context, IServiceCollection services)
    {
    }

    /// <summary>
    /// Defines all service registrations available to the application to initialize.
    /// </summary>
    /// <returns>An <see cref="IEnumerable{T}"/> of <see cref="ServiceRegistration"/>s to register to the host.</returns>
    protected virtual IEnumerable<ServiceRegistration> GetClientServices() => Enumerable.Empty<ServiceRegistration>();

    /// <summary>
    /// Called whenever a new <see cref="UiDispatcher"/> instance has been assigned to the host.
    /// </summary>
    /// <param name="dispatcher">The newly assigned <see cref="UiDispatcher"/> instance.</param>
    protected virtual void ConfigureDispatcher(UiDispatcher dispatcher)
    {
    }

    /// <inheritdoc />
    protected sealed override void Initialize(HostContextWrapper c) => Initialize(new NativeHandle(c));

    /// <summary>
    /// Configures the handle of the window associated with the host.
    /// </summary>
    /// <param name="handle">The handle of the window associated with this host.</param>
    protected virtual void Initialize(NativeHandle handle) => base.Initialize(handle);

    /// <inheritdoc />
    protected sealed override bool ShouldStart() => ((BaseMessageHost)this).ApplyTheme(this);

    /// <inheritdoc />
    protected internal sealed override void OnReady(CancellationToken cancellationToken)
    {
        OnStarting2();
        if (IsTerminating)
        {
            // Already shutting down
            return;
        }

        // Instantiate the main window
        MainWindow = GetMainWindow(HostedCommandApp.Services2);
        StateFlags |= HostFlags.MainWindowCreated;

        // Register an event handler for the
        // shown event to track the window state
        MainWindow.Shown += (o, e) => StateFlags |= HostFlags.MainWindowShown;

        // Register an event handler for the load
        // event to signal the host when the form
        // gets loaded, unless its start is deferred
        MainWindow.Load += (sender, e) =>
        {
            if (MainWindow is not IStartupService service || !EnumHelpers.HasFlag(service.ShowMode, DisplayModeKind.Deferred))
                SignalEvent(sender);
        };

        // Register an event handler for the close
        // event to notify the host when the form
        // is closing
        MainWindow.FormClosing += RaiseClosingEvent;
        OnStarted2();
    }

    /// <summary>
    /// Called before the main window is created.
    /// </summary>
    protected virtual void OnStarting2()
    {
    }

    /// <summary>
    /// Called when a new host form is being created; return <see langword="null"/> to create none.
    /// </summary>
    protected virtual System.Windows.Forms.Form? GetMainWindow(IServiceProvider services) => null;

    /// <summary>
    /// Called after the main window has been created.
    /// </summary>
    protected virtual void OnStarted2()
    {
    }

    /// <inheritdoc />
    protected internal sealed override void RunHost(CancellationToken cancellationToken)
    {
        System.Windows.Forms.Application.ApplicationExit += OnApplicationExit;
        System.Windows.Forms.Application.ThreadException += OnThreadException;
        StateFlags |= HostFlags.MessageLoopRunning;
        if (MainWindow is not null)
        {
            System.Windows.Forms.Application.Run(MainWindow);
            return;
        }

        System.Windows.Forms.Application.Run();
    }

    /// <inheritdoc />
    protected internal override void RequestShutdown()
    {
        CloseAllForms();
        base.RequestShutdown();
    }

    private void CloseAllForms()
    {
        tpl = false;

        foreach (System.Windows.Forms.Form openForm in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().ToArray())
        {
            try
            {
                openForm?.Close();
                openForm?.Dispose();
            }
            catch (Exception ex)
            {
                HandleUnhandledException(this, new UnhandledError(ex));
            }
        }

        // Ensure the message loop is exited if still running
        System.Windows.Forms.Application.Exit();
    }

    /// <inheritdoc />
    protected override void RequestHostExit(ResultCode2 exitCode, ExportMode mode)
    {
        IsCancelled = true;
        System.Environment.ExitCode = ResultCode2.ToInt(exitCode);

        if (FolderMapping.IsUsable(mode))
        {
            // Request an exit from a running message loop
            tpl = true;

            CancelEventArgs args = new();
            System.Windows.Forms.Application.Exit(args);

            // Not canceled at all
            if (!args.Cancel)
            {
                return;
            }

            // Exit was canceled by an open form
            IsCancelled = false;
            tpl = true;
        }
        else
        {
            tpl = false;
            MarkStopping();

            // Close all open forms and exit the message loop
            CloseAllForms();
        }
    }

    private void OnApplicationExit(object? sender, EventArgs e)
    {
        if (tpj)
        {
            return;
        }

        Shutdown(null, sender);
    }

    internal void OnThreadException(object? sender, ThreadExceptionEventArgs e)
    {
        HandleUnhandledException(sender, new UnhandledError(e.Exception));
    }

    /// <summary>
    /// Gets the main window of the application.
    /// </summary>
    public System.Windows.Forms.Form? MainWindow
    {
        get;
        private set;
    }

    /// <inheritdoc />
    public override HostForm? __n77c50dab7718eb0f750193d6() => _hostForm;

    /// <summary>
    /// Gets the DPI-awareness mode to apply, or <see langword="null"/> to use the configured one.
    /// </summary>
    protected virtual HighDpiMode? HighDpiSetting => null;

    /// <inheritdoc />
    public override AppPath ProcessIdentity => dsb ??= AppPath.FromNullablePath(System.Windows.Forms.Application.ExecutablePath);

    /// <inheritdoc />
    public override Version AssemblyVersion => dsd ??= Version.TryParse(System.Windows.Forms.Application.ProductVersion, out Version? version)
        ? version
        : GetType()?.Assembly?.GetName()?.Version ?? VersionBounds.MaxVersion;

    /// <inheritdoc />
    public override bool IsDesignMode => PlatformInfo.Windows10Build17763 && System.Windows.Forms.Application.IsDarkModeEnabled;

    /// <summary>
    /// Shows a message dialog on top of the given owner window.
    /// </summary>
    public DialogOutcome ShowMessageBox(ValidationMessage message, IWin32Window owner, Notice notice = default, BindingOptions options = default)
    {
        bool wasTopMost = (owner as System.Windows.Forms.Form)?.TopMost ?? false;
        try
        {
            // Lift the owner's top-most state while the dialog is shown
            if (wasTopMost)
                ((System.Windows.Forms.Form)owner).TopMost = false;
        }
        catch
        {
        }

        // A minimized owner cannot own the dialog
        IWin32Window? dialogOwner = owner;
        if (owner is System.Windows.Forms.Form form && form.WindowState == FormWindowState.Minimized)
            dialogOwner = null;

        DialogOutcome result = ((BaseMessageHost)this).ShowMessageDialog(this, message, dialogOwner, notice, options);
        try
        {
            if (wasTopMost)
                ((System.Windows.Forms.Form)owner).TopMost = true;
        }
        catch
        {
        }

        return result;
    }

    /// <summary>
    /// Creates the about dialog of the application.
    /// </summary>
    public virtual AboutDialog CreateRenderer() => null;

    /// <inheritdoc />
    public override ClipboardService DefaultTheme() => ClipboardService.Instance;

    /// <inheritdoc />
    public override bool __n8abcecd80a08ecf6399e891e(bool enabled)
    {
        if (!RegistryWriter.SetRegistryValue(AppPath.ToPathString(ProcessIdentity), ExecutablePath, enabled, out Exception? error))
        {
            WriteLogWithFallback($"{(enabled ? "" : "")} {ProcessIdentity}{error?.Message ?? ""}!", LogLevel.Error, true, null, default, null, error);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns the given form, or creates a new one when it is missing or disposed.
    /// </summary>
    public static T GetOrCreateForm<T>(ref T form) where T : System.Windows.Forms.Form, new() => GetOrCreateForm(ref form, () => new T());

    /// <summary>
    /// Returns the given form, or creates a new one with <paramref name="factory"/> when it is missing or disposed.
    /// </summary>
    public static T GetOrCreateForm<T>(ref T form, Func<T> factory) where T : System.Windows.Forms.Form
    {
        if (form is not null && !form.IsDisposed)
        {
            return form;
        }

        _formsBeingCreated ??= new HashSet<Type>();

        // Guard against recursive creation of the same form type
        if (_formsBeingCreated.Contains(typeof(T)))
        {
            throw new InvalidOperationException("");
        }

        _formsBeingCreated.Add(typeof(T));
        try
        {
            return form = factory();
        }
        finally
        {
            _formsBeingCreated.Remove(typeof(T));
        }
    }
}
