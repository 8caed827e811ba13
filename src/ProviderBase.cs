/// <summary>
/// An abstract logging-handler base with only a protected constructor, so only subclasses can be
/// created.
/// </summary>
public abstract class ProviderBase : LoggingHandlerBase
{
    protected ProviderBase()
    {
    }
}
