/// <summary>The options a host is configured with: made from another set of options and the source they come from.</summary>
public class CommonOptions(CommonOptions? other, object? source)
{
    /// <summary>Where the options come from (the source of <c>other</c> when none is given).</summary>
    public object? Source { get; } = source ?? other?.Source;
}
