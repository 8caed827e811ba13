/// <summary>
/// Abstract subclass of ControllerBase that adds only a protected parameterless constructor.
/// </summary>
public abstract class ComponentBase : ControllerBase
{
	protected ComponentBase()
	{
	}
}
