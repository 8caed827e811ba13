/*
 * Turns reflected methods and types into System.CommandLine commands. One builder attaches a
 * handler made from a method, one adds a method's parameters as arguments and options, and one
 * maps a type's attributed properties to arguments and options and runs an instance of that type.
 * Each builder gets its CommandAttribute from the caller or from the reflected member and hands it
 * to CliCommandBase, then supplies symbols in PreConfigure and the handler in ConfigureCommand.
 * For type commands the handler is a delegate over a HandlerInvoker<T> method that obtains the
 * instance, binds parsed values into it and calls its execute or invoke member.
 */
using System;
using System.Collections.Generic;
using System.CommandLine;
using System.CommandLine.Binding;
using System.CommandLine.Invocation;
using System.CommandLine.Parsing;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;

/// <summary>
/// Every property accessor declared in this type throws NotSupportedException when called.
/// </summary>
public sealed class CommandAttribute: CliElementBase, ILabelled, IBaseLabel, IColorAdjustment, IDescribed, IAlternated, IDescribable, IFlag, IToggleable {
    public string Name {
        [MethodImpl (MethodImplOptions.NoInlining)]
        get {throw new NotSupportedException (Decoder2.Decode ("DocumentationComment:dd:title"));}
    }
    public string Description3 {
        [MethodImpl (MethodImplOptions.NoInlining)]
        get {throw new NotSupportedException (Decoder2.Decode ("DocumentationComment:dd:description"));}
    }
    public bool IsEnabled2 {
        [MethodImpl (MethodImplOptions.NoInlining)]
        get {throw new NotSupportedException (Decoder2.Decode ("DocumentationComment:dd:cascadeTags"));}
    }
    [JsonPropertyName ("JsonPropertyName:dd:cascadeTagsAndArguments")]
    public bool IsHiddenFlag {
        [MethodImpl (MethodImplOptions.NoInlining)]
        get {throw new NotSupportedException (Decoder2.Decode ("JsonPropertyName:dd:cascadeTagsAndArguments"));}
        [MethodImpl (MethodImplOptions.NoInlining)]
        set {throw new NotSupportedException (Decoder2.Decode ("JsonPropertyName:dd:cascadeTagsAndArguments"));}
    }
}

/// <summary>
/// As in CommandAttribute, each accessor declared here throws NotSupportedException when called.
/// </summary>
public sealed class ArgumentAttribute: CliOptionBase, ILabelled, IBaseLabel {
    public int Order {
        [MethodImpl (MethodImplOptions.NoInlining)]
        get {throw new NotSupportedException (Decoder2.Decode ("DocumentationComment:dd:ordinalOrder"));}
    }
    public string HelpText {
        [MethodImpl (MethodImplOptions.NoInlining)]
        get {throw new NotSupportedException (Decoder2.Decode ("DocumentationComment:dd:description"));}
    }
}

public class ActionCommandBuilder: CliCommandBase {
    private ICommandHandler commandHandler;

    /// <summary>
    /// An attribute passed in takes precedence over one declared on the method; with neither,
    /// construction throws ArgumentNullException. The handler is created from the method once,
    /// here, and the method itself is not kept.
    /// </summary>
    public ActionCommandBuilder(MethodInfo method, CommandAttribute attribute = null): base(attribute ?? method.GetCustomAttribute<CommandAttribute> () ?? throw new ArgumentNullException (Decoder2.Decode (""))) {
        CommandHandler = System.CommandLine.Invocation.CommandHandler.Create (method, null);
    }
    [JsonPropertyName ("")]
    public ICommandHandler CommandHandler {
        get {return commandHandler;}
        set {commandHandler = value;}
    }
    protected override void ConfigureCommand(Command command) {
        // Uses whatever the CommandHandler property holds at configuration time, so a handler
        // assigned after construction replaces the one built from the method.
        command.Handler = CommandHandler;
    }
}

public class MethodCommandBuilder: CliCommandBase {
    private MethodInfo method;

    /// <summary>
    /// Same attribute rule as ActionCommandBuilder, but only the method is stored and its handler
    /// is made later.
    /// </summary>
    public MethodCommandBuilder(MethodInfo method, CommandAttribute attribute = null): base(attribute ?? method.GetCustomAttribute<CommandAttribute> () ?? throw new ArgumentNullException (Decoder2.Decode (""))) {
        Method = method;
    }
    [JsonPropertyName ("")]
    public MethodInfo Method {
        get {return method;}
        set {method = value;}
    }
    protected override void PreConfigure(Command command) {
        AddParameterSymbols(command, Method);
    }
    protected override void ConfigureCommand(Command command) {
        // A new handler is created from the current Method on every configuration, so assigning
        // Method after construction takes effect.
        command.Handler = CommandHandler.Create (Method, null);
    }
    /// <summary>
    /// Walks the parameters in declaration order: parameters with a default value become options,
    /// and all others become positional arguments. Returns the same command for chaining.
    /// </summary>
    public static Command AddParameterSymbols(Command command, MethodInfo method) {
        foreach (ParameterInfo parameter in method.GetParameters ()) {
            // The parameter name is the fallback description for both options and arguments.
            string description = parameter.Name;
            Argument argument = CreateArgument (parameter, description);
            // Example: "int count = 3" without CliOption gives an option with the single alias
            // "count" and the description "count", while "string path" gives an argument named
            // "path".
            if (parameter.HasDefaultValue) {
                CliOption optionAttribute = parameter.GetCustomAttribute<CliOption> ();
                // Aliases from CliOption are used as given; without the attribute the only alias
                // is the bare parameter name, with no dash prefix added.
                string[] aliases = optionAttribute?.Arguments ?? new string[]{parameter.Name};
                if (optionAttribute?.Summary != null) {description = optionAttribute.Summary;}
                // The option Name is forced to the parameter name so it can be matched to the
                // parameter whatever its aliases are. Type and arity come from the Argument built
                // for the parameter.
                command.AddOption (new Option (aliases, description, argument.ArgumentType, null, argument.Arity) {Name = parameter.Name});
            } else {
                // Description order: ArgumentAttribute.Summary, then
                // DescriptionAttribute.Description, then the parameter name.
                argument.Description = parameter.GetCustomAttribute<ArgumentAttribute> ()?.Summary ?? parameter.GetCustomAttribute<DescriptionAttribute> ()?.Description ?? description;
                command.AddArgument (argument);
            }
        }
        return command;
    }
    private static Argument CreateArgument(ParameterInfo parameter, string description = null) => new Argument (parameter.Name) {ArgumentType = parameter.ParameterType, Description = description};
}

public class TypeCommandBuilder: CliCommandBase {
    private Type commandType;

    /// <summary>
    /// Besides the attribute rule, isGlobal ORs Scope.Global into whatever Options the base already
    /// holds.
    /// </summary>
    public TypeCommandBuilder(Type type, CommandAttribute attribute = null, bool isGlobal = false): base(attribute ?? type.GetCustomAttribute<CommandAttribute> () ?? throw new ArgumentNullException (Decoder2.Decode (""))) {
        CommandType = type;
        if (isGlobal) {Options |= Scope.Global;}
    }
    [JsonPropertyName ("")]
    public Type CommandType {
        get {return commandType;}
        set {commandType = value;}
    }
    protected override void PreConfigure(Command command) {
        // IsDeprecated is passed as useMemberNames, which switches naming to property names.
        AddTypeMembers(command, CommandType, IsDeprecated);
    }
    protected override void ConfigureCommand(Command command) {
        // HandlerInvoker has a class constraint, so MakeGenericType throws ArgumentException when
        // CommandType is a value type.
        Type invokerType = typeof (HandlerInvoker<>).MakeGenericType (new[]{CommandType});
        Delegate handler = null;
        // The async test comes first and its branch is taken first, so a type that implements both
        // async and sync interfaces gets the async handler.
        bool isAsync = TypeHelpers.IsAssignableTo(CommandType, typeof (IAsyncExecutable<int>)) || TypeHelpers.IsAssignableTo(CommandType, typeof (IInvocable));
        bool isSync = !isAsync && TypeHelpers.IsAssignableTo(CommandType, typeof (IExecutable<int>)) || TypeHelpers.IsAssignableTo(CommandType, typeof (ICommandHandler2));
        if (isAsync) {
            // This delegate shape matches InvokeAsyncWithServices and
            // InvokeAsyncWithServicesUpdate; which name is looked up depends on IsDeprecated, and
            // the lookup ignores case.
            Type delegateType = typeof (Func <,,,,,>).MakeGenericType (new[]{typeof (ParseResult), typeof (IConsole), typeof (CancellationToken), typeof (IServiceProvider), typeof (BindingContext), typeof (Task <int>)});
            handler = invokerType.GetMethod (IsDeprecated? Decoder2.Decode ("DocumentationComment:cmp:RequiresUnreferencedCode"): Decoder2.Decode ("DocumentationComment:dd:constructor"), BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase)?.CreateDelegate (delegateType);
        } else if (isSync) {
            // This shape matches InvokeWithServices and InvokeWithServicesUpdate, the
            // non-cancellable counterparts.
            Type delegateType = typeof (Func <,,,,>).MakeGenericType (new[]{typeof (ParseResult), typeof (IConsole), typeof (IServiceProvider), typeof (BindingContext), typeof (int)});
            handler = invokerType.GetMethod (IsDeprecated? Decoder2.Decode ("DocumentationComment:dd:value"): Decoder2.Decode ("DocumentationComment:cmp:value"), BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase)?.CreateDelegate (delegateType);
        }
        // handler stays null when no interface matched or no method carries the looked-up name;
        // CreateDelegate itself throws when the found method's signature differs from the delegate
        // type.
        if (handler == null) {
            throw new InvalidOperationException ();
        }
        // HandlerDescriptor.FromDelegate lets System.CommandLine supply each delegate parameter
        // (parse result, console, token, services, binding context) from the invocation context.
        command.Handler = HandlerDescriptor.FromDelegate (handler).GetCommandHandler ();
    }
    /// <summary>
    /// Arguments are sorted by ascending Order; OrderBy is stable, so equal orders keep the order
    /// the reflection helper returned.
    /// </summary>
    public static IEnumerable <(PropertyInfo, ArgumentAttribute)> GetOrderedArgumentProperties(Type type) {
        return PropertyReflection.GetPropertyAttributeValues<ArgumentAttribute> (type, true, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase).OrderBy (entry => entry.Item2.Order);
    }
    /// <summary>
    /// Options are sorted by property name with the default string comparer, which is
    /// culture-sensitive, so declaration order does not affect their order.
    /// </summary>
    public static IEnumerable <(PropertyInfo, CliOption)> GetOrderedOptionProperties(Type type) {
        return PropertyReflection.GetPropertyAttributeValues<CliOption> (type, true, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase).OrderBy (entry => entry.Item1.Name);
    }
    public static Command AddTypeMembers(Command command, Type type, bool useMemberNames = false) {
        IEnumerable <(PropertyInfo, ArgumentAttribute)> arguments = GetOrderedArgumentProperties(type);
        IEnumerable <(PropertyInfo, CliOption)> options = GetOrderedOptionProperties(type);
        return AddPropertySymbols(command, arguments, options, useMemberNames);
    }
    public static Command AddPropertySymbols(Command command, IEnumerable <(PropertyInfo, ArgumentAttribute)> arguments, IEnumerable <(PropertyInfo, CliOption)> options, bool useMemberNames = false) {
        // The description is Summary or the property name. The argument is named by HelpText
        // unless useMemberNames is set, and CreateArgument falls back to the property name when
        // the name is null.
        foreach ((PropertyInfo property, ArgumentAttribute argumentAttribute) in arguments) {
            command.AddArgument (CreateArgument (property, argumentAttribute.Summary ?? property.Name, false, 0, useMemberNames ? null : argumentAttribute.HelpText));
        }
        foreach ((PropertyInfo property, CliOption optionAttribute) in options) {
            // This Argument is only a carrier for the option's value type and arity and is never
            // added to the command.
            Argument argument = CreateArgument (property, null, false, optionAttribute.Index, null);
            // Options are hidden when the attribute marks them not visible.
            Option option = new Option (useMemberNames? EnsureNameAlias (optionAttribute.Arguments, property.Name): optionAttribute.Arguments, optionAttribute.Summary ?? property.Name, argument.ArgumentType, null, argument.Arity) {IsHidden = !optionAttribute.IsVisible};
            // With member names, the option Name is pinned to the property name so binding can
            // find the property.
            if (useMemberNames) {option.Name = property.Name;}
            command.AddOption (option);
        }
        return command;
    }
    /// <summary>
    /// Returns the aliases unchanged when one already ends with the name. Otherwise "--" + name is
    /// put first, e.g. aliases {"-v"} and name "Verbose" give {"--Verbose", "-v"}, and empty
    /// aliases give {"--Verbose"}.
    /// </summary>
    private static string[] EnsureNameAlias(string[] aliases, string name) {
        if (aliases.Length != 0) {
            foreach (string alias in aliases) {
                if (StringHelpers.EndsWithOrdinal(alias, name)) {return aliases;}
            }
        }
        if (aliases.Length == 0) {return new[]{"--" + name};}
        return aliases.Length >= 2? new[]{"--" + name, aliases[0], aliases[1]}: new[]{"--" + name, aliases[0]};
    }
    private static Argument CreateArgument(PropertyInfo property, string description = null, bool isOptional = false, int index = 0, string name = null) {
        Argument argument = new Argument (name ?? property.Name) {ArgumentType = property.PropertyType, Description = description};return argument;
    }
    /// <summary>
    /// The class constraint lets the invokers test the instance for null and cast it with "as".
    /// </summary>
    private static class HandlerInvoker<TCommand> where TCommand: class {
        public static int InvokeSync(TCommand command, ParseResult parseResult, IConsole console) {
            // A missing instance returns exit code -1 rather than throwing.
            if (command == null) {
                return -1;
            }
            // IExecutable<int> is preferred; ICommandHandler2 is only tried when the instance does
            // not implement it.
            IExecutable<int> executable = command as IExecutable <int>;
            if (executable != null) {
                return executable.Execute ();
            }
            ICommandHandler2 handler = command as ICommandHandler2;
            if (handler != null) {
                return handler.Invoke(parseResult, console);
            }
            throw new InvalidOperationException ();
        }
        /// <summary>
        /// The Update variants bind by updating the resolved instance, the others bind through
        /// ModelBinderCache; otherwise they behave the same.
        /// </summary>
        public static int InvokeWithServices(ParseResult parseResult, IConsole console, IServiceProvider services, BindingContext context) => InvokeSync(ResolveInstance(services, context, false), parseResult, console);
        public static int InvokeWithServicesUpdate(ParseResult parseResult, IConsole console, IServiceProvider services, BindingContext context) => InvokeSync(ResolveInstance(services, context, true), parseResult, console);
        public static Task <int> InvokeAsync(TCommand command, ParseResult parseResult, IConsole console, CancellationToken cancellationToken) {
            // Mirrors InvokeSync: -1 for null, then IAsyncExecutable<int> before IInvocable, and
            // an exception when neither is implemented.
            if (command == null) {return Task.FromResult<int>(-1);}
            IAsyncExecutable<int> executable = command as IAsyncExecutable <int>;
            if (executable != null) {return executable.ExecuteAsync(cancellationToken);}
            IInvocable invocable = command as IInvocable;
            if (invocable != null) {return invocable.__n560eadc08b3e74d33891c126(parseResult, console, cancellationToken);}
            throw new InvalidOperationException ();
        }
        public static Task <int> InvokeAsyncWithServices(ParseResult parseResult, IConsole console, CancellationToken cancellationToken, IServiceProvider services, BindingContext context) => InvokeAsync(ResolveInstance(services, context, false), parseResult, console, cancellationToken);
        public static Task <int> InvokeAsyncWithServicesUpdate(ParseResult parseResult, IConsole console, CancellationToken cancellationToken, IServiceProvider services, BindingContext context) => InvokeAsync(ResolveInstance(services, context, true), parseResult, console, cancellationToken);
        /// <summary>
        /// Gets the command object from the service provider if one is registered, or else creates
        /// it, then fills its members from the binding context before returning it.
        /// </summary>
        private static TCommand ResolveInstance(IServiceProvider services, BindingContext context, bool update = false) {
            TCommand instance = services == null? default: services.GetService <TCommand> ();
            // Activator.CreateInstance needs a public parameterless constructor and throws
            // MissingMethodException otherwise.
            instance ??= Activator.CreateInstance<TCommand> ();
            if (update) {new ModelBinder <TCommand> ().UpdateInstance (instance, context);} else {new ModelBinderCache(typeof (TCommand)).BindToInstance (instance, context);}return instance;
        }
    }
}
