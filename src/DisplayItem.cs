/// <summary>The product's display name and suffix.</summary>
public class DisplayItem(string name, string label, string suffix = null, string description = null)
{
    public string Name { get; } = name;

    public string Label { get; } = label;

    public string Suffix { get; } = suffix;

    public string Description { get; } = description;
    public PackageSpec Spec { get; init; }
}
