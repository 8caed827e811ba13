/// <summary>
/// Starts MainWindowBounds from a Large measurement with the default amount and default font style.
/// </summary>
public sealed class DefaultSettings : TooltipOptions
{
	public DefaultSettings()
	{
		MainWindowBounds = new Measurement(Keyword.Large, Measurement.DefaultAmount, default(FontStyle2));
	}
}
