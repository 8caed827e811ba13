/*
 * Turns a class into a command. Public properties marked ArgumentAttribute become positional
 * arguments ordered by Order, and those marked OptionAttribute become options ordered by property
 * name. SetHandler uses reflection to pick a static method on HandlerInvoker<T>, closed over the
 * command type, and wraps it as the handler. Constructible types receive the instance as the first
 * delegate parameter. Other types are fetched from the service provider and then bound from the
 * BindingContext. Each invoker method dispatches to whichever execution interface the instance
 * implements and returns -1 for a null instance.
 */
using System;
using System.Collections.Generic;
using System.CommandLine;
using System.CommandLine.Binding;
using System.CommandLine.Parsing;
using System.Linq;
using System.Reflection;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;

public class TypeCommand : CommandBase
{
    /// <summary>
    /// Throws ArgumentNullException when no attribute is passed and the type carries none.
    /// </summary>
    public TypeCommand(Type commandType, CommandAttribute attribute = null)
        : base(attribute ?? commandType.GetCustomAttribute<CommandAttribute>() ?? throw new ArgumentNullException(Localizer.GetString("")))
    {
        CommandType = commandType;
    }

    [JsonPropertyName("")]
    public Type CommandType { get; set; }

    protected override void ConfigureCommand(Command command)
    {
        AddTypeMembers(command, CommandType);
    }

    /// <summary>
    /// Async interfaces are checked before sync ones. The delegate's parameter list depends on
    /// whether the type is constructible: constructible types take the command object first, while
    /// other types take IServiceProvider and BindingContext so the invoker can resolve and bind the
    /// instance itself. Throws InvalidOperationException when no delegate could be built.
    /// </summary>
    protected override void SetHandler(Command command)
    {
        // HandlerInvoker<T> requires T to be a class, so MakeGenericType throws ArgumentException
        // for a value type.
        Type invokerType = typeof(HandlerInvoker<>).MakeGenericType(CommandType);
        Delegate handler = null;
        bool isAsync = TypeHelpers.IsAssignableTo(CommandType, typeof(IAsyncExecutable<int>)) || TypeHelpers.IsAssignableTo(CommandType, typeof(IInvocable));
        bool isSync = !isAsync && TypeHelpers.IsAssignableTo(CommandType, typeof(IExecutable<int>)) || TypeHelpers.IsAssignableTo(CommandType, typeof(ICommandHandler2));
        if (TypeHelpers.IsConstructible(CommandType))
        {
            if (isAsync)
            {
                // The delegate type must match the invoker method's signature exactly, or
                // CreateDelegate throws ArgumentException. The method is looked up by name,
                // ignoring case.
                Type delegateType = typeof(Func<,,,,>).MakeGenericType(CommandType, typeof(ParseResult), typeof(IConsole), typeof(CancellationToken), typeof(Task<int>));
                handler = invokerType.GetMethod(Localizer.GetString(""), BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase)?.CreateDelegate(delegateType);
            }
            else if (isSync)
            {
                Type delegateType = typeof(Func<,,,>).MakeGenericType(CommandType, typeof(ParseResult), typeof(IConsole), typeof(int));
                handler = invokerType.GetMethod(Localizer.GetString(""), BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase)?.CreateDelegate(delegateType);
            }
        }
        else if (isAsync)
        {
            // Here the command object is not a parameter; the services and binding context are, so
            // the invoker obtains the instance itself.
            Type delegateType = typeof(Func<,,,,,>).MakeGenericType(typeof(ParseResult), typeof(IConsole), typeof(CancellationToken), typeof(IServiceProvider), typeof(BindingContext), typeof(Task<int>));
            handler = invokerType.GetMethod(Localizer.GetString(""), BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase)?.CreateDelegate(delegateType);
        }
        else if (isSync)
        {
            Type delegateType = typeof(Func<,,,,>).MakeGenericType(typeof(ParseResult), typeof(IConsole), typeof(IServiceProvider), typeof(BindingContext), typeof(int));
            handler = invokerType.GetMethod(Localizer.GetString(""), BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase)?.CreateDelegate(delegateType);
        }
        if (handler == null)
        {
            throw new InvalidOperationException();
        }
        // Wraps the chosen delegate so that the command-line library supplies its parameters when
        // the command runs.
        command.Handler = HandlerDescriptor.FromDelegate(handler).GetCommandHandler();
    }

    /// <summary>
    /// Arguments are sorted by the attribute's Order, which sets their positions. Because OrderBy
    /// is stable, ties keep the order returned by GetPropertyAttributeValues.
    /// </summary>
    public static IEnumerable<(PropertyInfo, ArgumentAttribute)> GetOrderedArguments(Type type)
    {
        return PropertyReflection.GetPropertyAttributeValues<ArgumentAttribute>(type, true, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase)
            .OrderBy(item => item.Item2.Order);
    }

    /// <summary>
    /// Options are sorted by property name using the default string comparer, not by any attribute
    /// order.
    /// </summary>
    public static IEnumerable<(PropertyInfo, OptionAttribute)> GetOrderedOptions(Type type)
    {
        return PropertyReflection.GetPropertyAttributeValues<OptionAttribute>(type, true, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase)
            .OrderBy(item => item.Item1.Name);
    }

    public static Command AddTypeMembers(Command command, Type type)
    {
        IEnumerable<(PropertyInfo, ArgumentAttribute)> arguments = GetOrderedArguments(type);
        IEnumerable<(PropertyInfo, OptionAttribute)> options = GetOrderedOptions(type);
        return AddMembers(command, arguments, options);
    }

    /// <summary>
    /// All arguments are added before any option. An argument's description falls back to the
    /// property name, and an option is hidden when its attribute's IsVisible is false.
    /// </summary>
    public static Command AddMembers(Command command, IEnumerable<(PropertyInfo, ArgumentAttribute)> arguments, IEnumerable<(PropertyInfo, OptionAttribute)> options)
    {
        foreach ((PropertyInfo property, ArgumentAttribute attribute) in arguments)
        {
            command.AddArgument(CreateArgument(property, attribute.Description ?? property.Name, false, 0));
        }
        foreach ((PropertyInfo property, OptionAttribute attribute) in options)
        {
            Argument argument = CreateArgument(property, null, false, attribute.MaxArity);
            Option option = new Option(GetAliases(attribute.Aliases, property.Name), attribute.Description ?? property.Name, argument.ArgumentType, null, argument.Arity);
            option.Name = property.Name;
            option.IsHidden = !attribute.IsVisible;
            command.AddOption(option);
        }
        return command;
    }

    /// <summary>
    /// If any alias matches the property name according to TextUtil.Matches, the aliases are
    /// returned unchanged. Otherwise "--" plus the name comes first, followed by at most two of the
    /// aliases. Example with no match: name Verbose and aliases [-v, -V, -x] give [--Verbose, -v,
    /// -V], and no aliases give [--Verbose]. aliases must not be null, since Length is read first.
    /// </summary>
    private static string[] GetAliases(string[] aliases, string name)
    {
        if (aliases.Length != 0)
        {
            foreach (string alias in aliases)
            {
                if (TextUtil.Matches(alias, name))
                {
                    return aliases;
                }
            }
        }
        if (aliases.Length == 0)
        {
            return new[] { "--" + name };
        }
        if (aliases.Length >= 2)
        {
            return new[] { "--" + name, aliases[0], aliases[1] };
        }
        return new[] { "--" + name, aliases[0] };
    }

    /// <summary>
    /// Builds an argument named after the property and typed by the property's type.
    /// </summary>
    private static Argument CreateArgument(PropertyInfo property, string description = null, bool required = false, int arity = 0)
    {
        Argument argument = new Argument(property.Name) { ArgumentType = property.PropertyType };
        argument.Description = description;
        return argument;
    }

    /// <summary>
    /// Static entry points that SetHandler finds by reflection. Each dispatch tries the executable
    /// interface first, then the handler interface that takes the parse result and console. It
    /// throws InvalidOperationException if the instance implements neither.
    /// </summary>
    private static class HandlerInvoker<T> where T : class
    {
        public static int ExecuteSync(T command, ParseResult parseResult, IConsole console)
        {
            // A null command returns -1 instead of throwing.
            if (command == null)
            {
                return -1;
            }
            if (command is IExecutable<int> executable)
            {
                return executable.Execute();
            }
            if (command is ICommandHandler2 invocable)
            {
                return invocable.Invoke(parseResult, console);
            }
            throw new InvalidOperationException();
        }

        public static int ExecuteSyncWithServices(ParseResult parseResult, IConsole console, IServiceProvider services, BindingContext bindingContext)
        {
            return ExecuteSync(Resolve(services, bindingContext), parseResult, console);
        }

        public static Task<int> ExecuteAsyncInvoke(T command, ParseResult parseResult, IConsole console, CancellationToken cancellationToken)
        {
            if (command == null)
            {
                return Task.FromResult(-1);
            }
            if (command is IAsyncExecutable<int> executable)
            {
                // Only the cancellation token reaches ExecuteAsync; parseResult and console are
                // passed only on the IInvocable path.
                return executable.ExecuteAsync(cancellationToken);
            }
            if (command is IInvocable handler)
            {
                return handler.__n560eadc08b3e74d33891c126(parseResult, console, cancellationToken);
            }
            throw new InvalidOperationException();
        }

        public static Task<int> ExecuteAsyncWithServices(ParseResult parseResult, IConsole console, CancellationToken cancellationToken, IServiceProvider services, BindingContext bindingContext)
        {
            return ExecuteAsyncInvoke(Resolve(services, bindingContext), parseResult, console, cancellationToken);
        }

        /// <summary>
        /// GetRequiredService throws InvalidOperationException when T is not registered.
        /// ModelBinder&lt;T&gt; then sets the instance's properties from the binding context. If
        /// the container hands out the same instance each time, every invocation overwrites its
        /// bound properties.
        /// </summary>
        private static T Resolve(IServiceProvider services, BindingContext bindingContext)
        {
            T instance = services.GetRequiredService<T>();
            new ModelBinder<T>().UpdateInstance(instance, bindingContext);
            return instance;
        }
    }
}
