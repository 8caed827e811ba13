/// <summary>
/// Empty ConfigOverrides subtype that ServiceRegistry returns from GetOutputModel.
/// </summary>
public class DefaultOptions : ConfigOverrides
{
    public DefaultOptions()
    {
    }
}
