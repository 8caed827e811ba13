/// <summary>
/// Defaults client settings to the light colour style with primary dock right.
/// </summary>
public class DefaultOptions : ClientSettings
{
	public DefaultOptions()
	{
		Theme2 = ColorStyle.Light;
		PrimaryDock = SlotKind2.Right;
	}
}
