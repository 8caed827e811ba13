/*
 * Runs a Windows Forms application on top of the generic host base class. The constructor stores
 * the instance in a static slot so that static helpers can reach it, and CreateHostContext builds
 * the service set once. ConfigureServices2 registers the subclass-supplied services, and each one
 * that implements ServiceMarker gets a second registration under that type. OnPrepared resolves
 * the main form and wires its events, then RunMessageLoop blocks in Application.Run. StateFlags
 * gathers HostStarted, FormShown and HostRunning as these steps pass, and IsReady reads them.
 * Shutdown goes through OnExiting, which either asks Windows Forms to exit and honors a veto, or
 * closes every open form directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

public abstract class ApplicationBase2 : ApplicationBase
{
    /// <summary>
    /// Passes WindowMode.Gui to the base and stores this instance as Current. A later construction
    /// overwrites the slot, so Current holds the most recently built application.
    /// </summary>
    protected ApplicationBase2( string[] args, WinFormsOptions options ) : base( args, options, WindowMode.Gui )
    {
        current = this;
    }

    public static ApplicationBase2? Current => current;

    protected sealed override HostContext CreateHostContext()
    {
        // The set is built only on the first call, and OnInitialize runs once with it. Later calls
        // return the same instance.
        if (MainServices is null)
        {
            using var _ = TraceFactory.CreateScope("", "", null, null, true, null, null);

            MainServices = ServiceSet.Default;
            OnInitialize(MainServices);
        }

        return MainServices;
    }

    protected ServiceSet? MainServices { get; private set; }

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so ShuttingDownHost limits only the flag branch. A running
    /// message loop on the calling thread makes this true even during shutdown.
    /// </summary>
    public sealed override bool IsReady => Application.MessageLoop || (StateFlags & RunFlags.HostRunning) != 0 && !ShuttingDownHost;

    /// <summary>
    /// Configures the services for the application.
    /// </summary>
    /// <param name="context">The host builder context.</param>
    /// <param name="services">The service collection to configure.</param>
    protected sealed override void ConfigureServices2(HostBuilderContext context, IServiceCollection services)
    {
        using var __ = TraceFactory.CreateScope("", "", null, null, true, null, null);

        base.ConfigureServices2(context, services);

        var baseType = typeof(ServiceMarker);
        // Every registration is added as it is. Those whose implementation derives from
        // ServiceMarker also get a descriptor keyed by ServiceMarker, so they can all be resolved
        // together as that base type.
        foreach (var serviceType in GetWinFormsServices())
        {
            services.Add((ServiceDescriptor)serviceType);
            // A null ImplementationType makes IsAssignableFrom return false, so that entry gets no
            // extra descriptor.
            if (!baseType.IsAssignableFrom(serviceType.ImplementationType))
            {
                continue;
            }

            // The first available source is taken, in the order instance, factory, type. The
            // original lifetime is kept, except that the instance form is always a singleton.
            ServiceDescriptor? descriptor = null;
            if (serviceType.ImplementationInstance is not null)
            {
                descriptor
                    = new ServiceDescriptor(baseType, serviceType.ImplementationInstance);
            }
            else if (serviceType.ImplementationFactory is not null)
            {
                descriptor
                    = new ServiceDescriptor(baseType, serviceType.ImplementationFactory, serviceType.Lifetime);
            }
            else if (serviceType.ImplementationType is not null)
            {
                descriptor
                    = new ServiceDescriptor(baseType, serviceType.ImplementationType, serviceType.Lifetime);
            }

            if (descriptor is not null)
            {
                services.Add(descriptor);
            }
        }

        // Subclass registrations come last, so a single-service resolution picks them over earlier
        // registrations of the same service type.
        OnConfigurationServices(context, services);
    }

    /// <summary>
    /// On Configuration Services
    /// </summary>
    /// <param name="context"></param>
    /// <param name="services"></param>
    protected virtual void OnConfigurationServices(HostBuilderContext context, IServiceCollection services)
    {
    }

    /// <summary>
    /// On Get WinForms Services
    /// </summary>
    /// <returns></returns>
    protected virtual IEnumerable<ServiceRegistration> GetWinFormsServices()
    {
        // By default no services are added, which leaves the loop in ConfigureServices2 empty.
        return [];
    }

    /// <summary>
    /// Called once the main service set has been created.
    /// </summary>
    /// <param name="services">The service set.</param>
    protected virtual void OnInitialize(ServiceSet services)
    {
        using var __ = TraceFactory.CreateScope("", "", "-", null, true, null, null);
    }

    protected sealed override void Configure(ContextWrapper hostBuilder)
    {
        // The base Configure runs only through ConfigureOptions, so an override that doesn't call
        // the base skips it.
        ConfigureOptions(new WindowOptions(hostBuilder));
    }

    protected virtual void ConfigureOptions(WindowOptions builder)
    {
        base.Configure((ContextWrapper)builder);
    }

    protected sealed override bool ShouldRestart()
    {
        using var _ = TraceFactory.CreateScope("", "", null, null, true, null, null);
        
        // The restart decision is whatever ApplyTheme returns on the DialogHost view of this
        // instance.
        return ((DialogHost)this).ApplyTheme( this );
    }

    protected internal sealed override void OnPrepared(CancellationToken cancellationToken)
    {
        using var __ = TraceFactory.CreateScope("", "", null, null, true, null, null);

        // OnPreStart may start an exit. In that case no form is resolved and no flags or handlers
        // are set, and a null MainForm sends RunMessageLoop to a formless loop.
        OnPreStart();

        if (IsExiting)
        {
            return;
        }

        MainForm = ResolveForm(WindowKind.Main);

        // HostStarted is set before OnHostStarting runs, so that hook can already see it.
        StateFlags |= RunFlags.HostStarted;

        MainForm.Shown += (_, event_) =>
                          {
                              using var __ = TraceFactory.CreateScope("", "", null, null, true, null, null);
                              // Shown fires the first time the form is displayed. That marks
                              // FormShown on the UI thread.
                              StateFlags |=  RunFlags.FormShown ;
                          };

        MainForm.FormClosing += ( HandleClosing );

        OnHostStarting();
    }

    protected virtual void OnPreStart()
    {
    }

    protected   virtual BaseForm? CreateMainForm(IServiceProvider services)
    {
        return null;
    }

    protected virtual void OnHostStarting()
    {
    }

    protected internal sealed override void RunMessageLoop(CancellationToken cancellationToken)
    {
        using var _ = TraceFactory.CreateScope("", "", null, null, true, null, null);

        // Set before Application.Run blocks, so IsReady can become true while the loop is
        // starting.
        StateFlags |= RunFlags.HostRunning;

        // With a main form the loop ends when that form closes. Without one it runs until
        // Application.Exit or ExitThread.
        if (MainForm is not null)
        {
            Application.Run(MainForm);
        }
        else
        {
            Application.Run();
        }
    }

    protected internal override void OnExiting( )
    {
        using var _ = TraceFactory.CreateScope("", "", null, null, true, null, null);

        // Open forms are closed before the base exit logic runs.
        CloseForm();

        base.OnExiting();
    }

    private void CloseForm()
    {
        using var __ = TraceFactory.CreateScope("", "", null, null, true, null, null);

        ExitPending = false;

        // The collection is copied to an array first, because closing or disposing a form removes
        // it from Application.OpenForms and would change the collection during enumeration.
        foreach (var form in Application.OpenForms.Cast<Form>().ToArray())
        {
            try
            {
                form?.Close();
                form?.Dispose();
            }
            catch (Exception ex)
            {
                // A failure on one form is reported, and the loop goes on with the remaining
                // forms.
                OnUnhandledException(this, new UnhandledErrorArgs(ex));
            }
        }

        Application.Exit();
    }

    /// <summary>
    /// When On Host Stop
    /// </summary>
    /// <param name="code"></param>
    /// <param name="args"></param>
    protected override void OnExiting(ExitCode2 code, ExitArgs args)
    {
        using var _ = TraceFactory.CreateScope("", "", null, null, true, null, null);

        // Set up front, and cleared again only if a cancelable exit is vetoed.
        CancelRequested = true;

        // The exit code is set before the exit attempt, so a vetoed exit keeps the new value.
        Environment.ExitCode = ExitCode2.ToValue(code);

        if (CancelCheck.IsCancelable(args))
        {
            ExitPending = true;

            var cancelEventArgs = new CancelEventArgs();
            // Application.Exit with CancelEventArgs raises FormClosing on the open forms. If any
            // handler cancels, Exit stops and Cancel comes back true.
            Application.Exit(cancelEventArgs);

            if (cancelEventArgs.Cancel)
            {
                CancelRequested = false;
                ExitPending = false;
                return;
            }
        }
        else
        {
            // A non-cancelable exit skips the veto. State is reset, and every form is closed and
            // disposed directly.
            ExitPending = false;
            ResetState();
            CloseForm();
        }
    }

    internal void OnThreadException(object sender, ThreadExceptionEventArgs e)
    {
        using var _ = TraceFactory.CreateScope("", "", null, null, true, null, null);

        // Thread exceptions from the UI thread go to the same handler as other unhandled errors.
        OnUnhandledException(sender, new UnhandledErrorArgs(e.Exception));
    }

    public Form? MainForm { get; private set; }

    public override BaseForm? ResolveWindow => window;

    protected virtual HighDpiMode? DpiMode => null;

    public override PhysicalFileInfo? ExecutableInfo
    {
        get
        {
            // Only a non-null result is cached. A null from FromPathOrNull leaves the field empty,
            // so the lookup repeats on the next read.
            return executableInfo ??
                   (executableInfo = PhysicalFileInfo.FromPathOrNull(Application.ExecutablePath));
        }
    }

    public override Version ProductVersion
    {
        get
        {
            // The result is cached after the first read. For example, "1.2.3" parses to 1.2.3,
            // while "1.2.3-beta" fails Version.TryParse and falls back to the assembly version,
            // then to VersionFallback.Default.
            return productVersion ??= Version.TryParse(Application.ProductVersion, out var version)
                                            ? version
                                            : GetType()?.Assembly?.GetName()?.Version ?? VersionFallback.Default;
        }
    }

    public override bool IsDesignMode => DarkModeSupport.IsSupported && Application.IsDarkModeEnabled;

    public CallStatus ShowMessageDialog2( DialogRequest arg,   IWin32Window owner, CallSettings settings = default, CallFlags flags = default) => ((DialogHost)this).ShowMessageDialog(this,  arg, owner, settings, flags);

    public override ClipboardService Clipboard => ClipboardService.Instance;

    public static T? GetOrCreate<T>(ref T? form) where T : Form, new()
    {
        // Uses the parameterless constructor as the factory.
        return GetOrCreateWith( ref form,static () =>new T());
    }

    public static T? GetOrCreateWith<T>(ref T? form, Func<T> factory) where T : Form
    {
        // A null or disposed form is replaced by a new one from the factory, written back through
        // ref. A live form is returned unchanged.
        if (form is null || form.IsDisposed)
        {
            // creatingTypes records the types currently being built. A factory that asks for the
            // same form type again, directly or through other calls, throws instead of recursing.
            // The set is static and shared by all callers.
            if (creatingTypes is null)
            {
                creatingTypes = [];
            }
            else if (creatingTypes.Contains(typeof(T)))
            {
                throw new InvalidOperationException("Not invoke Re-entrance");
            }

            creatingTypes.Add(typeof(T));
            try
            {
                // The ref target is assigned before returning. If the factory throws, the ref
                // keeps its old value and finally still removes the type.
                var dummyForm = form = factory();
                return dummyForm;
            }
            finally
            {
                // Removing the type lets a later call build the same form type again.
                creatingTypes.Remove(typeof(T));
            }
        }
        else
        {
            return form;
        }
    }

    /// <summary>
    /// Written by the constructor and read through Current.
    /// </summary>
    private static ApplicationBase2? current;

    /// <summary>
    /// Created on the first creation request and kept afterwards.
    /// </summary>
    private static HashSet<Type>? creatingTypes;

    private BaseForm? window;

    private PhysicalFileInfo? executableInfo;

    private Version? productVersion;
}
