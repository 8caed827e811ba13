global using CommandBase = CliCommandBase;
using System.CommandLine;

// A command made from a [Command] type or method: its name, parent and description come from the attribute; the
// subclasses add its members and its handler.
public abstract class CliCommandBase
{
    protected CliCommandBase()
    {
    }

    protected CliCommandBase(CommandAttribute attribute)
    {
        Attribute = attribute;
    }

    /// <summary>The model each built command was made from.</summary>
    public static Dictionary<ICommand, CliCommandBase> Registry { get; } = new();

    public CommandAttribute Attribute { get; }

    public Scope Options { get; set; }

    public string Name => Attribute.Label;

    public string Parent => Attribute.Text;

    public string FullName => StringHelpers.HasText(Parent) ? Parent + " " + Name : Name;

    public bool IsDeprecated => (Options & Scope.Global) != 0;

    protected virtual void PreConfigure(Command command)
    {
    }

    protected virtual void ConfigureCommand(Command command)
    {
    }

    protected virtual void SetHandler(Command command)
    {
    }

    public static Command GetCommand(CliCommandBase model)
    {
        var command = new Command(model.Name, model.Attribute.Description) { IsHidden = model.Attribute.Flagged };
        model.PreConfigure(command);
        model.ConfigureCommand(command);
        model.SetHandler(command);
        Registry[command] = model;
        return command;
    }
}
