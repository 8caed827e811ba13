/*
 * Turns a reflected method into a command-line command. The constructor takes a CommandAttribute,
 * either passed in or read from the method. ConfigureCommand then adds one argument or option for
 * each method parameter, and SetHandler binds the method itself as the handler through
 * CommandHandler.Create. Parameters with default values become options; all others become
 * positional arguments.
 */
using System;
using System.CommandLine;
using System.CommandLine.Invocation;
using System.ComponentModel;
using System.Reflection;
using System.Text.Json.Serialization;

public class MethodCommand : CommandBase
{
    /// <summary>
    /// Throws ArgumentNullException when no attribute is passed and the method carries none.
    /// </summary>
    public MethodCommand(MethodInfo method, CommandAttribute attribute = null)
        : base(attribute ?? method.GetCustomAttribute<CommandAttribute>() ?? throw new ArgumentNullException(Localizer.GetString("")))
    {
        Method = method;
    }

    [JsonPropertyName("")]
    public MethodInfo Method { get; set; }

    protected override void ConfigureCommand(Command command)
    {
        AddParameters(command, Method);
    }

    protected override void SetHandler(Command command)
    {
        command.Handler = CommandHandler.Create(Method, null);
    }

    public static Command AddParameters(Command command, MethodInfo method)
    {
        // Parameters are visited in declaration order, so positional arguments keep the method's
        // parameter order.
        foreach (ParameterInfo parameter in method.GetParameters())
        {
            string description = parameter.Name;
            Argument argument = CreateArgument(parameter, description);
            // Option aliases come from OptionAttribute and fall back to the bare parameter name.
            // The attribute's description is preferred, with the parameter name as fallback. Name
            // is set to the parameter name whatever the aliases are.
            if (parameter.HasDefaultValue)
            {
                OptionAttribute optionAttribute = parameter.GetCustomAttribute<OptionAttribute>();
                string[] aliases = optionAttribute?.Aliases ?? new[] { parameter.Name };
                if (optionAttribute?.Description != null)
                {
                    description = optionAttribute.Description;
                }
                Option option = new Option(aliases, description, argument.ArgumentType, null, argument.Arity);
                option.Name = parameter.Name;
                command.AddOption(option);
            }
            else
            {
                // An argument's description comes from ArgumentAttribute first, then
                // DescriptionAttribute, then the parameter name.
                string argumentDescription = parameter.GetCustomAttribute<ArgumentAttribute>()?.Description
                    ?? parameter.GetCustomAttribute<DescriptionAttribute>()?.Description;
                if (argumentDescription == null)
                {
                    argumentDescription = description;
                }
                argument.Description = argumentDescription;
                command.AddArgument(argument);
            }
        }
        return command;
    }

    /// <summary>
    /// Builds an argument named after the parameter and typed by the parameter's type.
    /// </summary>
    private static Argument CreateArgument(ParameterInfo parameter, string description = null)
    {
        Argument argument = new Argument(parameter.Name) { ArgumentType = parameter.ParameterType };
        argument.Description = description;
        return argument;
    }
}
