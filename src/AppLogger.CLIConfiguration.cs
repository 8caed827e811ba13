/*
 * Builds the root command from the target object's argument and option properties, and builds
 * layered configuration for the host. Setting up the command collects the property symbols and
 * drops the options that the current settings disable or exclude. It marks some of the rest
 * hidden, then sends every invocation to the running host through InvokeAsync. To build
 * configuration, the code chooses storage locations from the settings and from command-line flags,
 * and first deletes the folders marked for reset. It then adds JSON files, environment files, user
 * secrets, environment variables, directives and command-line arguments in that order, so each
 * later source overrides earlier ones.
 */
using System;
using System.Collections.Generic;
using System.CommandLine;
using System.CommandLine.Binding;
using System.CommandLine.Hosting;
using System.CommandLine.Parsing;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public abstract partial class AppLogger : IHostConfiguration, ILogger
{
    /// <summary>
    /// Entries are keyed by property name. Switched-off features are removed first, then the
    /// configured exclusions, and hiding runs last. Because of this order, a hidden name that was
    /// already removed is skipped by TryGetValue rather than failing.
    /// </summary>
    protected virtual void RemoveExcludedOptions(Dictionary<string, (PropertyInfo, CliOption)> options)
    {
        using var scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

        if (!Options.ConfigFileOptionEnabled)
        {
            options.Remove(Decoder2.Decode(""));
        }
        if (!Options.EnvironmentOptionEnabled)
        {
            options.Remove(Decoder2.Decode(""));
        }
        if (!Options.DebugOptionEnabled)
        {
            options.Remove(Decoder2.Decode(""));
        }

        LevelSet levels = Options.Logging.Levels;
        // Both entries are dropped together whenever the filter level is None; any other level
        // keeps them.
        if (levels.FilterLevel == LogLevel.None)
        {
            options.Remove(Decoder2.Decode(""));
            options.Remove(Decoder2.Decode(""));
        }

        string[] excluded = Options.CommandLine.ExcludedOptions;
        if (excluded != null)
        {
            // Names that are not in the dictionary are ignored, because Dictionary.Remove returns
            // false instead of throwing.
            EnumerableActions.ForEachWith(excluded, (name, dictionary) => dictionary.Remove(name), options);
        }

        // The first entry is always hidden; a null HiddenOptions array counts as empty, so only
        // that one entry is hidden.
        string[] hidden = [Decoder2.Decode(""), .. (Options.CommandLine.HiddenOptions ?? Array.Empty<string>())];
        EnumerableActions.ForEachWith(hidden, (name, dictionary) =>
        {
            if (dictionary.TryGetValue(name, out var entry))
            {
                entry.Item2.IsVisible = false;
            }
        }, options);
    }

    /// <summary>
    /// Options are filtered before AddPropertySymbols, so removed options never become command
    /// symbols. RootCommand is assigned before ConfigureRootCommand runs, so an override can read
    /// it.
    /// </summary>
    void IHostConfiguration.SetupRootCommandAndAssingHandler(RootCommand command)
    {
        using var scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

        command.TreatUnmatchedTokensAsErrors = !Options.CommandLine.AllowUnmatchedTokens;
        Type targetType = Target.GetType();
        var arguments = TypeCommandBuilder.GetOrderedArgumentProperties(targetType);
        // ToDictionary throws ArgumentException if two option properties share a name.
        Dictionary<string, (PropertyInfo, CliOption)> options = TypeCommandBuilder.GetOrderedOptionProperties(targetType).ToDictionary(option => option.Item1.Name);
        RemoveExcludedOptions(options);
        TypeCommandBuilder.AddPropertySymbols(command, arguments, options.Values, Options.CommandLine.GlobalOptions);
        // Every parse result that reaches the root command is handled by InvokeAsync, and its
        // Task<int> becomes the handler's result.
        command.Handler = HandlerDescriptor.FromDelegate(new Func<ParseResult, IConsole, CancellationToken, Task<int>>(InvokeAsync)).GetCommandHandler();
        RootCommand = command;
        ConfigureRootCommand(command);
    }

    protected virtual Task<int> InvokeAsync(ParseResult parseResult, IConsole console, CancellationToken cancellationToken)
    {
        using var scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);
        // The parse result, console and token are not used here; the run is delegated to the
        // current host.
        return AppHost.Current.RunAsync();
    }

    protected virtual void OnShuttingDown(CancelEventArgs? e = null)
    {
        using var scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);
        OnStopping(e);
    }

    protected virtual void OnStarting()
    {
        using var scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);
        Shutdown();
    }

    /// <summary>
    /// The default approves every invoker; overrides can veto one by returning false.
    /// </summary>
    protected virtual bool ShouldProcess(ActionInvoker invoker)
    {
        using var scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), "-", Decoder2.Decode(""), true, null, null);
        return true;
    }

    protected virtual void OnBeforeExecute(LevelResult result)
    {
        using var scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), "-", null, true, null, null);
    }

    protected virtual Task PrepareAsync(StepResult step)
    {
        using var scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), "-", null, true, null, null);
        return Task.CompletedTask;
    }

    public static ConfigurationManager AppConfiguration => sharedConfiguration;

    /// <summary>
    /// Each flag is checked on its own, so a combined value deletes the configured folder under
    /// several locations. Deletion is recursive, forced and silent. AppDir and WorkDir are never
    /// deleted here.
    /// </summary>
    public void EnsureSpecialFolders(StorageLocation locations)
    {
        if (EnumHelpers.HasFlag(locations, StorageLocation.Machine))
        {
            AppPath.TryDeletePath(FilePath.ToStringOrEmpty(FilePath.JoinString(MachineFolder.PathValue, Options.Configuration.FolderName)), LayoutFlags.Recursive | LayoutFlags.Force | LayoutFlags.Silent);
        }
        if (EnumHelpers.HasFlag(locations, StorageLocation.Roaming))
        {
            AppPath.TryDeletePath(FilePath.ToStringOrEmpty(FilePath.JoinString(RoamingFolder.PathValue, Options.Configuration.FolderName)), LayoutFlags.Recursive | LayoutFlags.Force | LayoutFlags.Silent);
        }
        if (EnumHelpers.HasFlag(locations, StorageLocation.User))
        {
            AppPath.TryDeletePath(FilePath.ToStringOrEmpty(FilePath.JoinString(UserFolder.PathValue, Options.Configuration.FolderName)), LayoutFlags.Recursive | LayoutFlags.Force | LayoutFlags.Silent);
        }
    }

    /// <summary>
    /// Each call returns a new manager with the full source chain added again.
    /// </summary>
    private ConfigurationManager CreateConfiguration()
    {
        using var scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);
        var configuration = new ConfigurationManager();
        ConfigureSources(configuration, HostEnvironment);
        return configuration;
    }

    protected virtual void ConfigureSources(IConfigurationBuilder builder, IHostEnvironment environment)
    {
        var state = new ConfigBuilderState();
        state.Builder = builder;
        using var scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""), null, null, true, null, null);

        state.Settings = Options.Configuration;
        // Without command-line use every location is read and nothing is reset. With it, the
        // sources are the complement of the reset and active flags. For example, reset = User and
        // active = Machine leaves AppDir, Roaming and WorkDir readable, but not User or Machine.
        StorageLocation sources = StorageLocation.All;
        StorageLocation resetLocations = StorageLocation.None;
        if (state.Settings.UseCommandLine)
        {
            AppSettings5.ReadFlags(out resetLocations);
            StorageLocation active = AppSettings5.ActiveFlags;
            sources = ~(resetLocations | active);
        }

        // Reset folders are deleted before any file is added. Their locations are also missing
        // from sources, so their files are not read afterwards.
        if (EnumHelpers.HasAnyFlag(resetLocations, StorageLocation.ResettableSettings))
        {
            EnsureSpecialFolders(resetLocations);
        }

        if (EnumHelpers.HasFlag(sources, StorageLocation.AppDir))
        {
            state.AddOptionalJsonFile(state.Settings.AppDirFile, BaseDirectory);
        }
        if (EnumHelpers.HasFlag(sources, StorageLocation.Machine))
        {
            state.AddOptionalJsonFile(state.Settings.MachineFile, MachineFolder);
        }
        if (EnumHelpers.HasFlag(sources, StorageLocation.Roaming))
        {
            state.AddOptionalJsonFile(state.Settings.RoamingFile, RoamingFolder);
        }
        if (EnumHelpers.HasFlag(sources, StorageLocation.User))
        {
            state.AddOptionalJsonFile(state.Settings.UserFile, UserFolder);
        }
        if (EnumHelpers.HasFlag(sources, StorageLocation.WorkDir))
        {
            state.AddOptionalJsonFile(state.Settings.WorkDirFile, WorkFolder);
        }

        if (state.Settings.UseEnvironmentFiles && environment != null)
        {
            // The environment-specific file is added only when an app-directory file is configured
            // and AppDir is a source. It reloads only if that file's settings include the
            // ReloadOnChange bit.
            if (state.Settings.AppDirFile.HasValue && EnumHelpers.HasFlag(sources, StorageLocation.AppDir))
            {
                builder.AddJsonFile($"{state.Settings.FileName}.{environment.EnvironmentName}.{Decoder2.Decode("")}", true, (state.Settings.AppDirFile.Value & ErrorLevel.ReloadOnChange) == ErrorLevel.ReloadOnChange);
            }
            // User secrets are added as optional, and only in the Development environment with a
            // non-empty application name.
            if (environment.IsDevelopment() && !string.IsNullOrEmpty(environment.ApplicationName))
            {
                Assembly assembly = Assembly.Load(new AssemblyName(environment.ApplicationName));
                if (assembly != null)
                {
                    builder.AddUserSecrets(assembly, true);
                }
            }
        }

        // Environment variables are tied to the WorkDir flag, so excluding WorkDir also drops
        // them.
        if (state.Settings.UseEnvironmentVariables && EnumHelpers.HasFlag(sources, StorageLocation.WorkDir))
        {
            builder.AddEnvironmentVariables(state.Settings.EnvironmentVariablePrefix);
        }
        if (state.Settings.UseDirectives && ParseResult != null)
        {
            builder.AddCommandLineDirectives(ParseResult, Decoder2.Decode(""));
        }
        // Command-line arguments are added last, so they override every earlier source.
        if (state.Settings.UseCommandLine)
        {
            builder.AddCommandLine(commandLineArgs);
        }
    }

    [CliOption("", "", "")]
    [JsonPropertyName("")]
    public string ResolvedSettingsPath
    {
        get
        {
            // Once a value is cached or the path is marked fixed, no lookup happens. A failed
            // lookup leaves the field null, so the command line is searched again on the next
            // read.
            if (settingsPathFixed || resolvedSettingsPath != null)
            {
                return resolvedSettingsPath;
            }
            settingsPathFound = OptionMatcher.TryGetOptionValue(PlatformInfo.CommandLine, out resolvedSettingsPath, new[] { Decoder2.Decode(""), Decoder2.Decode(""), "" });
            return resolvedSettingsPath = settingsPathFound.Value ? resolvedSettingsPath : null;
        }
        set
        {
            // Only the first non-null assignment is kept; later sets are ignored.
            resolvedSettingsPath ??= value;
        }
    }
}
