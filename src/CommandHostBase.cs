/*
 * Turns attributed types and static methods in a set of assemblies into a tree of command-line
 * commands and runs parsed arguments against it. AssemblyCommandScanner lazily yields one command
 * model per class or method that carries a CommandAttribute. CommandHostBase keys those models by
 * full name and attaches each under its named parent, creating parents first when needed. It then
 * lets the configuration adjust the root and builds a parser from feature flags.
 * IHostConfiguration supplies the description, console, flags, hooks and, by default, a scanner
 * over the implementing type's own assembly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.CommandLine;
using System.CommandLine.Builder;
using System.CommandLine.Invocation;
using System.CommandLine.Parsing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

/// <summary>
/// The scan flags are read on every enumeration, so changing them after construction affects the
/// next foreach.
/// </summary>
public class AssemblyCommandScanner : IEnumerable<CliCommandBase> {
    private readonly Assembly[] _assemblies;
    
    [JsonPropertyName("CommandsOnly")]
    public bool ConcreteTypesOnly { get; set; } = true;

    [JsonPropertyName("HandlersOnly")]
    public bool ScanMethods { get; set; } = true;

    [JsonPropertyName("OutputCommandsOnly")]
    public bool ShowHidden { get; set; }

    public AssemblyCommandScanner(Assembly? mainAssembly, bool concreteTypesOnly, bool scanMethods,
        ReadOnlySpan<Assembly> additionalAssemblies) {
        this.ConcreteTypesOnly = concreteTypesOnly;
        this.ScanMethods = scanMethods;

        // An explicit main assembly wins; otherwise the entry assembly is used, and the calling
        // assembly only when there is no entry assembly.
        var calling = mainAssembly ?? (Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly());
        var span = additionalAssemblies;
        int i = 0;
        // The array holds the main assembly at index 0 and the additional assemblies after it in
        // their given order, so two extra assemblies give a length of 3.
        var allAssemblies = new Assembly[1 + additionalAssemblies.Length];
        allAssemblies[i] = calling;
        i++;
        span.CopyTo(allAssemblies.AsSpan(i, additionalAssemblies.Length));
        i += additionalAssemblies.Length;
        _assemblies = allAssemblies;
    }

    /// <summary>
    /// Returns the public types of the assembly, falling back to reading its metadata from disk
    /// when GetExportedTypes throws.
    /// </summary>
    private Type[] GetAssemblyTypes(Assembly asm) {
        try {
            return asm.GetExportedTypes();
        }
        catch {
            // ignored
        }

        // The fallback keeps only top-level, public, non-interface type definitions that carry at
        // least one custom attribute, then resolves each one by name through reflection.
        var childTypes = new List<Type>();
        using var fs = new FileStream(asm.Location, FileMode.Open, FileAccess.Read, FileShare.Read);
        using var reader = new PEReader(fs);
        var metadata = reader.GetMetadataReader();

        foreach (var handle in metadata.TypeDefinitions) {
            var type = metadata.GetTypeDefinition(handle);
            if (type.IsNested || !type.Attributes.HasFlag(TypeAttributes.Public) ||
                type.Attributes.HasFlag(TypeAttributes.Interface)) continue;
            if (type.GetCustomAttributes().Count == 0) continue;

            // Namespace + Type Name
            var ns = metadata.GetString(type.Namespace);
            var name = metadata.GetString(type.Name);
            // Nested types were skipped above, so namespace plus name is enough: namespace
            // App.Cmds and name Build give App.Cmds.Build, and a type without a namespace uses its
            // bare name.
            var full = StringHelpers.IsNullOrEmptyText(ns) ? name : ns + "." + name;
            try {
                // With throwOnError false an unresolved name can add null, which the caller
                // filters out.
                childTypes.Add(asm.GetType(full, throwOnError: false)!);
            }
            catch { }
        }
        return childTypes.ToArray();
    }

    public IEnumerator<CliCommandBase> GetEnumerator() {
        // With both scan flags off nothing is yielded and no assembly is read.
        if (!ConcreteTypesOnly && !ScanMethods) yield break;
        foreach (var asm in _assemblies) {
            var handlers = GetAssemblyTypes(asm)
                .Where(type => type != null);
            if (ConcreteTypesOnly) {
                // Static classes count as abstract here, so they yield no type command, though
                // their static methods are still picked up by the method scan.
                var commands = from type
                        in handlers
                    where type.IsClass && !type.IsAbstract
                    select type;
                foreach (var cmd in commands) {
                    if (!EnumDisplay.TryGetAttribute<CommandAttribute>(cmd, out var att, false)) {
                        continue;
                    }
                    // The ShowHidden value is passed to every type command; method commands are
                    // built without it.
                    yield return new TypeCommandBuilder(cmd, att!, this.ShowHidden);
                }
            }
            if (ScanMethods) {
                // Only public static methods whose return type is exactly int or void are
                // considered, on any type, including abstract ones and interfaces returned by
                // GetExportedTypes.
                var methods = from type in handlers
                              let typeMethods = type.GetMethods(BindingFlags.IgnoreCase | BindingFlags.Static | BindingFlags.Public)
                              from method in typeMethods
                              where (method.ReturnType == typeof(int) || method.ReturnType == typeof(void))
                              select method;
                foreach (var method in methods) {
                    if (!EnumDisplay.TryGetAttribute<CommandAttribute>(method, out var att, false)) {
                        continue;
                    }
                    CliCommandBase model;
                    // A parameterless method becomes an action command; a method with any
                    // parameters becomes a method command.
                    if (method.GetParameters().Length == 0) {
                        model = new ActionCommandBuilder(method, att!);
                    }
                    else {
                        model = new MethodCommandBuilder(method, att!);
                    }
                    yield return model;
                }
            }
        }
    }

    IEnumerator IEnumerable.GetEnumerator() {
        return GetEnumerator();
    }
}

public abstract class CommandHostBase {
    public readonly CaseOptionDictionary<CliCommandBase> CommandMap;
    protected ToggleState options;
    private readonly RootCommand _rootCommand;
    private readonly Parser _parser;
    private readonly IHostConfiguration _configuration;

    /// <summary>
    /// The steps run in order: commands are scanned and attached to the root, the configuration
    /// adjusts the finished root, the builder is configured, and only then is the parser built, so
    /// it sees every command.
    /// </summary>
    protected CommandHostBase(
        IHostConfiguration configuration, ToggleState toggles = ToggleState.None) {
        this._configuration = configuration;
        _rootCommand = new RootCommand(configuration.Description ?? "");
        // A single command source comes from the configuration, and passing true means a command
        // whose parent cannot be found throws.
        CommandMap = AssignHandlersAndBuilder(this.RootCommand, true, new[] { configuration.CreateCommandSource() });
        configuration.SetupRootCommandAndAssingHandler(this.RootCommand);
        var builder = ConfigureBuilder(this.RootCommand, configuration.Features, configuration);
        options = toggles;
        _parser = builder.Build();
    }

    public RootCommand RootCommand => _rootCommand;
    public Parser Parser => _parser;

    public IHostConfiguration Configuration => _configuration;

    /// <summary>
    /// Converts a leading / to -- if compatibility mode is on
    /// </summary>
    protected string[] NormalizeArgs(string[] args) {
        // Null or empty input gives a new empty array; otherwise the caller's array is changed in
        // place and returned.
        if (ArrayHelpers.IsNullOrEmptyArray(args)) return [];
        if (EnumHelpers.IsSet(options, ToggleState.CompatibilityMode)) {
            // Convert any leading / to --
            for (int i = 0; i < args.Length; i++) {
                if (args[i]?.StartsWith('/') == true) {
                    // For example /verbose becomes --verbose; null entries are left as they are.
                    args[i] = "--" + args[i][1..];
                }
            }
        }
        return args;
    }

    /// <summary>
    /// Parses the normalized arguments, lets the optional callback inspect the parse result, then
    /// blocks until invocation finishes and returns its exit code.
    /// </summary>
    public int Run(string[] args, Action<ParseResult>? inspect = null) {
        var result = Parser.Parse(NormalizeArgs(args));
        inspect?.Invoke(result);
        return TaskHelpers.GetResultSync<int>(result.InvokeAsync(Configuration.Console));
    }

    /// <summary>
    /// When default help is enabled, this invokes the root command with an empty command line;
    /// otherwise it completes at once with 0 and runs nothing.
    /// </summary>
    public Task<int> RunAsync() {
        if(EnumHelpers.IsSet(Configuration.Features, AccessFlags.EnableDefaultHelp)) {
            return RootCommand.InvokeAsync("", Configuration.Console);
        }

        return Task.FromResult(0);
    }

    /// <summary>
    /// Each built-in feature is added only when its flag is set, and the three configuration hooks
    /// are registered only when a configuration is given.
    /// </summary>
    private static CommandLineBuilder ConfigureBuilder(RootCommand cmd, AccessFlags setup = AccessFlags.Default,
        IHostConfiguration? configuration = default) {
        var builder = new CommandLineBuilder(cmd) {
            EnablePosixBundling = EnumHelpers.IsSet(setup, AccessFlags.EnablePosixBundling)
        };
        if (configuration is not null) builder.UseMiddleware(configuration.RunInvocationMiddleware);
        if (EnumHelpers.IsSet(setup, AccessFlags.EnableVersionOption))
            builder.UseVersionOption();
        if (EnumHelpers.IsSet(setup, AccessFlags.EnableDefaultHelp))
            builder.UseHelp();
        if (EnumHelpers.IsSet(setup, AccessFlags.EnableEnvironmentVariableDirective))
            builder.UseEnvironmentVariableDirective();
        if (EnumHelpers.IsSet(setup, AccessFlags.EnableParseDirective))
            builder.UseParseDirective();
        if (EnumHelpers.IsSet(setup, AccessFlags.EnableDebugDirective))
            builder.UseDebugDirective();
        if (EnumHelpers.IsSet(setup, AccessFlags.EnableSuggestDirective))
            builder.UseSuggestDirective()
                .RegisterWithDotnetSuggest();
        if (EnumHelpers.IsSet(setup, AccessFlags.EnableTypoCorrections))
            builder.UseTypoCorrections();
        if (EnumHelpers.IsSet(setup, AccessFlags.EnableParseErrorReporting))
            builder.UseParseErrorReporting();
        if (configuration is not null) builder.UseExceptionHandler(configuration.HandleException);
        if (EnumHelpers.IsSet(setup, AccessFlags.CancelOnProcessTermination))
            builder.CancelOnProcessTermination();
        if (configuration is not null) builder.UseMiddleware(configuration.RunDirectiveMiddleware);
        
        return builder;
    }

    /// <summary>
    /// Builds the name-to-model map from every source, then turns each model into a command
    /// attached to the root or to its parent.
    /// </summary>
    private static CaseOptionDictionary<CliCommandBase> AssignHandlersAndBuilder(
        RootCommand cmd, bool throwOnMissing,
        IEnumerable<CliCommandBase>[] commands) {

        var commandModels = new CaseOptionDictionary<CliCommandBase>(true);
        foreach (var cmdSource in commands) {
            // Each model is keyed by FullName, and the Stage value passed is chosen from
            // throwOnMissing.
            CoreHelpers.FillDictionary<CliCommandBase, string, CliCommandBase, CaseOptionDictionary<CliCommandBase>>(
                commandModels, cmdSource, command => command.FullName,
                CommonDelegates.DelegateCache<CliCommandBase>.Identity,
                throwOnMissing ? Stage.Ignore : Stage.First);
        }

        var specifiedOptionModels = new CaseOptionDictionary<System.CommandLine.Command>(true);
        foreach(var (name, model) in commandModels) {
            // A name already created, for example as a parent reached through an earlier child, is
            // skipped so it is not added twice.
            if (specifiedOptionModels.ContainsKey(name)) continue;
            AssignOneAndTakeChildren(model, name, cmd, throwOnMissing, ref commandModels, ref specifiedOptionModels);
        }
        return commandModels;
    }

    /// <summary>
    /// Returns the created command so that a recursive caller can attach its child to it.
    /// </summary>
    private static System.CommandLine.Command AssignOneAndTakeChildren(CliCommandBase command, string name, System.CommandLine.Command root,
        bool throwOnMissing, ref CaseOptionDictionary<CliCommandBase> definitions, ref CaseOptionDictionary<System.CommandLine.Command> commandsByName) {
        System.CommandLine.Command created = CliCommandBase.GetCommand(command);
        if (StringHelpers.HasText(command.Parent)) {
            if (commandsByName.TryGetValue(command.Parent, out var pcmd)) {
                commandsByName.Add(name, created);
                pcmd.AddCommand(created);
            }
            else if (definitions.TryGetValue(command.Parent, out var parent)) {
                var parentCmd = AssignOneAndTakeChildren(parent, parent.FullName, root, throwOnMissing, ref definitions, ref commandsByName);
                commandsByName.Add(name, created);
                parentCmd.AddCommand(created);
            }
            else if (throwOnMissing) {
                throw new DefaultStateException(command.Parent, "Failed to assign command to a subcommand or command.", null);
            }
        }
        else {
            commandsByName.Add(name, created);
            root.AddCommand(created);
        }
        return created;
    }
}

/// <summary>
/// Current is the most recently constructed host, so creating a second one replaces it.
/// </summary>
public class AppHost : CommandHostBase {
    private static AppHost? _current;
    public static AppHost? Current => _current;

    public AppHost(IHostConfiguration configuration, 
        ToggleState toggles = ToggleState.None) : base(configuration, toggles) => _current = this;
}
/// <summary>
/// Every member except SetupRootCommandAndAssingHandler has a default body, so implementers need
/// only that one method.
/// </summary>
public interface IHostConfiguration {
    void SetupRootCommandAndAssingHandler(RootCommand rootCommand);

    /// <summary>
    /// A null default leaves console selection to System.CommandLine, and a null description
    /// becomes an empty root description.
    /// </summary>
    public IConsole? Console => null;

    public string? Description => null;

    public AccessFlags Features => AccessFlags.Default;

    /// <summary>
    /// By default exceptions are swallowed, and both middleware hooks simply call the next step.
    /// </summary>
    void HandleException(Exception exception, InvocationContext context) { }
    async Task RunInvocationMiddleware(InvocationContext context, Func<InvocationContext, Task> next) {
        await next(context);
    }
    async Task RunDirectiveMiddleware(InvocationContext context, Func<InvocationContext, Task> next) {
        await next(context);
    }

    IEnumerable<CliCommandBase> CreateCommandSource() {
        // GetType returns the implementing class, so by default its assembly is scanned for both
        // types and methods, with no additional assemblies.
        return new AssemblyCommandScanner(GetType().Assembly, true, true, default);
    }
}

public static class CommandOptionLookup {
    /// <summary>
    /// Returns the first option whose Name equals opt with ordinal, case-sensitive comparison, or
    /// null when the command is null or no option matches.
    /// </summary>
    public static Option? FindOption(this Command? queryCmd, string opt) {
        var options = queryCmd?.Options;
        if (options is null) return null;
        foreach (var item in options) {
            if (item.Name == opt) return item;
        }
        return null;
    }
}
