/*
 * Abstract host that connects a CliApplication (wzo) to the startup and configuration pipeline
 * inherited from ApplicationBase2. Its constructor makes the instance reachable through the static
 * Current2 and installs static delegates for default control text, background images and combo box
 * fonts. Nearly every overridden hook opens a trace scope and closes it in a finally block, so a
 * throwing step still ends its scope. Many hooks run the base step first and then hand the work to
 * wzo. Host options, configuration, version, session state, Storage and IsHosted are computed once
 * and cached in fields.
 */
using System;
using System.Collections.Generic;
using System.CommandLine;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using JALRERIX.LEGACY;
using HtmlRenderer.Adapters;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

//为此项目拓展的类型
public abstract partial class ApplicationHost : ApplicationBase2, IRootHolder
{
    //标记为抽象类以防止直接实例化
    public static ApplicationHost Current2 => ghg;
    protected ApplicationHost(
        string[] args,
        StartupSettings settings) : base(args, settings)
    {
        // This instance becomes what Current2 returns, and ApplicationBase3 uses that as its
        // default host. A host constructed later replaces it.
        ghg = this;
        // The lambdas are static and capture nothing, so these global delegates do not hold a
        // reference to this host.
        DesktopComposition.zlz = static () => false;
        bff.txl = static () => static (o, str) => mw.fzp.gak(o, str); //为控件设置默认文本
        bff.txm = static () => static (o, image) => //为控件设置默认背景图像
        {
            mw.fzp.gad(o).gfv = image;
            mw.fzp.gaf(o);
        };
        ComboBoxBase.fti = static () => ob.glm(8f, FontStyle.Regular);
    }
    [global::System.Runtime.CompilerServices.SpecialName]
    public override ServiceRegistry CreateHostOptions()
    {
        // Loaded at most once and cached in ghi. The StyleSettings, TooltipSettings and
        // DefaultOptions type arguments match the casts that ServiceRegistry makes in
        // GetStateModel, __nc3a016bcacf007aee717c7eb and GetOutputModel.
        return ghi ?? (ghi = AppSettings.Load<ServiceRegistry, StyleSettings, TooltipSettings, DefaultOptions>( // 定义应用程序配置
            true,
            null,
            null,
            null,
            null)
            );
    }
    /// <summary>
    /// wzo is exposed as ServiceProvider only when the host is accessed through IRootHolder.
    /// </summary>
    CliApplication IRootHolder.ServiceProvider => wzo;
    /// <summary>
    /// Cached in dlp on the first read. If wzo.wqk is null, it is read again on every access
    /// because ?? only stores non-null results.
    /// </summary>
    public override LabeledItem AppConfiguration => dlp ?? (dlp = wzo.wqk);
    /// <summary>
    /// 版本号
    /// </summary>
    public override Version ProductVersion => dlq ?? (dlq = wzo.ParseSettings.hee());
    public virtual Icon Icon => ghj;
    public override bool IsHosted
    {
        get
        {
            if (this.ghk.HasValue)
                return this.ghk.Value; // 直接返回缓存标记
            // A true base.IsHosted wins without any directory check. Whatever value ends up in ghk
            // is kept for the lifetime of the host, so later changes are not seen.
            if (base.IsHosted)
                ghk = true;
            else
            {
                try // 尝试根据目录文件判断
                {
                    // The AppDataDirectory text is checked for the second marker only when xqz
                    // contains the first marker, ignoring case. If the first marker is absent, ghk
                    // stays null. Any exception in this check is swallowed.
                    if (DarkModeSupport.xqz.Contains(Localizer.bkj("⮧⠞⠀"), StringComparison.OrdinalIgnoreCase))
                        ghk = AppDataDirectory.ToString()
                            .Contains(Localizer.bkj("⠝⠀"), StringComparison.OrdinalIgnoreCase);
                }
                catch
                {
                    /* 静默 */
                }
            }
            // If ghk is still null here, neither check decided. False is then stored so the checks
            // never run again.
            bool hosted = ghk.GetValueOrDefault();
            if (!ghk.HasValue)
            {
                hosted = false;
                ghk = hosted;
                return hosted;
            }
            return hosted;
        }
    }
    protected override void ConfigureCommands(RootCommand command)
    {
        // base.ConfigureCommands runs first so wzo adds its commands to the base set. The option
        // found by pyn is hidden from help only if it exists; a missing one is ignored.
        var scope = TraceFactory.CreateScope(Localizer.bkj(""), Localizer.bkj(""), null, null, true, null, null);
        try
        {
            base.ConfigureCommands(command);
            wzo.__n93f02c1d06dfdee4e06f0e2c(command);
            var activeTagElement = OptionBuilder.pyn(command, Localizer.bkj("⠎⠄⠄⠩⠝⠅⠛⠛"));
            if (activeTagElement != null)
                activeTagElement.IsHidden = true;
        }
        finally
        {
            scope.jjt();
        }
    }
    protected override void ConfigureOptions(Dictionary<string, (PropertyInfo, OptionAttribute)> propertyCache)
    {
        var scope = TraceFactory.CreateScope(Localizer.bkj(""), Localizer.bkj(""), null, null, true, null, null);
        try
        {
            // The base fills propertyCache before wzo.ConfigureSettings receives it, so wzo sees
            // the base entries.
            base.ConfigureOptions(propertyCache);
            wzo.ConfigureSettings(propertyCache);
        }
        finally
        {
            scope.jjt();
        }
    }
    /// <summary>
    /// 软件激活码
    /// </summary>
    [Option(
        "⾞⾠⾒⾑⾀⾯",
        "⽔⽐",
        "⽓⽄⽔⾿⽕⾴"
    )]
    public string License => ghl;
    /// <summary>
    /// 序列号
    /// </summary>
    [Option(
        "⾺⾺⽊⾵⽐⽄⽀⽁⾆⾱⽅⽈⽁⽑⽄⽓⽄⽖⽃⼮⽖",
        "",
        "⽓⽄⽑⽑⽓⽊⾵⽐⽄⽋⾆⾱⽅⽈⽁⽤")]
    public string SerialNumber => ghm;
    /// <summary>
    /// 兼容模式
    /// </summary>
    [Option(
        "⻝⽡⽀⾰⾰⾶⼬⾻⼬⻶⽀⾵⽈⽅⽍⼬⾽⾼⾴⾹~⽔⾵⽂⼬⽗⾰⾵⾺⽍⼀⽄⾵⼬⽝⼬⾵⾼⾰⽂⾿",
        "",
        "⽗⾵⾦"
    )]
    public bool CompatibilityMode => ghn;
    /// <summary>
    /// 高 Dpi 模式
    /// </summary>
    [Option(
        "䁫册⾵⾳⽂⾺⾵会⽏⼬⽭⽀⾆⽴⾶⽏⼬⽈会⽧⾵⾦⽅⽝⾲⽀⽓信⾸⽈信⽀⽓⽄๤⻝⽡⽀⾰⾰⾶⼬⾻⼬⻶⽀⾵⽈⽅⽍⼬⽗⾵⾽⽃⾿",
        "⼅",
        "⽗⾵⾦"
    )]
    public int? HighDpiMode => gho;
    /// <summary>
    /// 高 Dpi 模式
    /// </summary>
    protected sealed override System.Windows.Forms.HighDpiMode? DpiMode
    {
        get
        {
            // Returns null when HighDpiMode has no value or when Enum.IsDefined rejects what isp
            // returns. Otherwise it returns the value isp wrote to its out parameter. Casting the
            // int to the enum never throws, whatever the number.
            if (!HighDpiMode.HasValue || !Enum.IsDefined(CollectionHelpers.isp((System.Windows.Forms.HighDpiMode)HighDpiMode.Value, out System.Windows.Forms.HighDpiMode value)))
                return default;
            return value;
        }
    }
    protected override void ConfigureLogging(ILoggingBuilder loggingBuilder)
    {
        var scope = TraceFactory.CreateScope(Localizer.bkj(""), Localizer.bkj(""), null, null, true, null, null);
        try
        {
            // Base logging setup is applied to the builder before wzo's own configuration.
            base.ConfigureLogging(loggingBuilder);
            wzo.__n269db9221af8e9f24baba39b(loggingBuilder);  // 配置日志
        }
        finally
        {
            scope.jjt();
        }
    }
    protected override void ConfigureLoggingProviders(ILoggingBuilder configure)
    {
        var scope = TraceFactory.CreateScope(Localizer.bkj(""), Localizer.bkj(""), null, null, true, null, null);
        try
        {
            // Base providers are configured before wzo.ConfigureLogFilters runs on the same
            // builder.
            base.ConfigureLoggingProviders(configure);
            wzo.ConfigureLogFilters(configure);
        }
        finally
        {
            scope.jjt();
        }
    }
    protected sealed override StartStatus ResolveState(StartArgs args)
    {
        var scope = TraceFactory.CreateScope(Localizer.bkj(""), Localizer.bkj(""), null, null, true, null, null);
        try
        {
            // The start status is decided entirely by wzo.Initialize; no base implementation is
            // consulted.
            return wzo.Initialize(args);
        }
        finally
        {
            scope.jjt();
        }
    }
    protected override void __nc811c262d09ecad81ba83cc5(
        HostBuilderContext context,
        IServiceCollection services)
    {
        var scope = TraceFactory.CreateScope(Localizer.bkj(""), Localizer.bkj(""), null, null, true, null, null);
        try
        {
            // Only wzo registers services here; the base method is not called.
            wzo.ConfigureServices(context, services);
        }
        finally
        {
            scope.jjt();
        }
    }
    protected sealed override void ConfigureOptions(WindowOptions options)
    {
        // This override is sealed, so subclasses customize window options through
        // ConfigureHostCore, which receives the options wrapped in a new HostConfigurator.
        ConfigureHostCore(new HostConfigurator(options));
    }
    protected virtual void ConfigureHostCore(
        HostConfigurator configurator)
    {
        var scope = TraceFactory.CreateScope(Localizer.bkj("⠅⠁"), Localizer.bkj(""), "-", null, true, null, null);
        try
        {
            // The base method is called, not this.ConfigureOptions, because the sealed override
            // would call ConfigureHostCore again and recurse without end.
            base.ConfigureOptions(configurator);
        }
        finally
        {
            scope.jjt();
        }
    }
    protected override bool CanHandle(RequestContext context)
    {
        var scope = TraceFactory.CreateScope(Localizer.bkj(""), Localizer.bkj(""), null, null, true, null, null);
        try
        {
            // Whether the request can be handled is left wholly to wzo.CanContinue.
            return wzo.CanContinue(context);
        }
        finally
        {
            scope.jjt();
        }
    }
    protected override StartStatus ResolveStartState(
        ExecutionRequest request,
        StartStatus status)
    {
        var scope = TraceFactory.CreateScope(Localizer.bkj(""), Localizer.bkj(""), null, null, true, null, null);
        try
        {
            // The incoming status is passed to wzo, and its result replaces the status.
            return wzo.__n35ae0b06aa9becb70e14bd04(request, status);
        }
        finally
        {
            scope.jjt();
        }
    }
    protected internal override void __nbcced354baa99bb830903e1f(CancellationToken cancellationToken)
    {
        var scope = TraceFactory.CreateScope(Localizer.bkj(""), Localizer.bkj(""), null, null, true, null, null);
        try
        {
            base.__nbcced354baa99bb830903e1f(cancellationToken);
            var sharedResourcesAssembly = typeof(SharedResources).Assembly;
            // GetType returns the runtime type, so this is the assembly of the concrete derived
            // host, not necessarily the one that declares ApplicationHost.
            var thisAssembly = GetType().Assembly;
            RAdapter.References.Add(sharedResourcesAssembly);
            RAdapter.References.Add(thisAssembly);
        }
        finally
        {
            scope.jjt();
        }
    }
    protected sealed override void OnPreStart()
    {
        var scope = TraceFactory.CreateScope(Localizer.bkj(""), Localizer.bkj(""), null, null, true, null, null);
        try
        {
            // Sealed and delegated wholly to wzo; the base OnPreStart is not called.
            wzo.__n6235bb8e22e04c9bfedea492();
        }
        finally
        {
            scope.jjt();
        }
    }
    protected override void __nf6f6faeaad9f7ee35e5feae9()
    {
        var scope = TraceFactory.CreateScope(Localizer.bkj(""), Localizer.bkj(""), null, null, true, null, null);
        try
        {
            base.__nf6f6faeaad9f7ee35e5feae9();
        }
        finally
        {
            scope.jjt();
        }
    }
    protected override void OnCloseRequested(
        CancelEventArgs e = null)
    {
        var scope = TraceFactory.CreateScope(Localizer.bkj(""), Localizer.bkj(""), null, null, true, null, null);
        try
        {
            // The base close handling runs first. wzo.Shutdown then receives RuntimeFlags and the
            // same arguments, which are null when no arguments were given.
            base.OnCloseRequested(e);
            wzo.Shutdown(RuntimeFlags, e);
        }
        finally
        {
            scope.jjt();
        }
    }
    [global::System.Runtime.CompilerServices.SpecialName]
    public override nu GetSessionState()
    {
        // Created once and cached in ghp.
        return ghp ?? (ghp = new nu());
    }
    /// <summary>
    /// The PromptDialogs instance is created on the first read and reused afterwards.
    /// </summary>
    public virtual PromptDialogs Storage => ghq ?? (ghq = new PromptDialogs());
    public void RestoreWindow(object? state)
    {
        Form? main = null;
        // A null state means MainForm is used. A non-null state that is not a Form ends the call
        // without any action.
        if (state is not null)
        {
            if (state is not Form form)
                return;
            main = form;
        }
        try
        {
            main ??= MainForm;
            // Off the UI thread, the method calls itself again through a synchronous Invoke,
            // passing the resolved form so the second call skips the MainForm lookup.
            if (main?.InvokeRequired is true)
            {
                main.Invoke(new Action(() => RestoreWindow(main)));
                return;
            }
        }
        catch { }
        try
        {
            // Only a form that is both minimized and visible is set back to Normal. Exceptions
            // from both steps are swallowed.
            if (main is not null && main.WindowState == FormWindowState.Minimized && main.Visible)
                main.WindowState = FormWindowState.Normal;
        }
        catch { }
    }
}
