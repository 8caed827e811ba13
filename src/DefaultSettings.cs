public sealed class DefaultSettings : TooltipOptions
{
	public DefaultSettings()
	{
		tnl = new Measurement(Keyword.Large, Measurement.DefaultAmount, default(FontStyle2));
	}
}
