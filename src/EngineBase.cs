/// <summary>
/// Abstract subclass of PresenterBase that adds only a protected parameterless constructor.
/// </summary>
public abstract class EngineBase : PresenterBase
{
	protected EngineBase()
	{
	}
}
