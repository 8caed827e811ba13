global using OptionAttribute = CliOption;
using System;
using System.Linq;

// The command line's attributes: CliElementBase under [Command], CliOptionBase under [Argument], CliOption on the
// properties and parameters that become options (its three names: name, alias and short alias; empty ones are left out).
public abstract class CliElementBase : Attribute
{
    public string Label { get; set; }

    public string Description { get; set; }

    public string? Text { get; set; }

    public bool Flagged { get; set; }

    public bool IsEnabled3 { get; set; } = true;
}

public abstract class CliOptionBase : Attribute
{
    public string Label { get; set; }

    public string Summary { get; set; }

    public string Description => Summary;
}

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
public class CliOption : CliOptionBase
{
    public CliOption(string name, string alias, string shortAlias)
    {
        Arguments = new[] { name, alias, shortAlias }.Where(StringHelpers.HasText).ToArray();
    }

    public string[] Arguments { get; }

    public string[] Aliases => Arguments;

    public int Index { get; set; }

    public int MaxArity => Index;

    public bool IsVisible { get; set; } = true;
}
