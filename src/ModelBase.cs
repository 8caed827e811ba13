/// <summary>
/// Base of the answers of the product's web service.
/// </summary>
public abstract class ModelBase
{
    public bool IsEnabled { get; set; }

    public bool IsHidden { get; set; }

    public string Name { get; set; }

    /// <summary>Whether the answer holds what the request asked for.</summary>
    public abstract bool IsSupported { get; }
}
