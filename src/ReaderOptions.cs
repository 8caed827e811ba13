/// <summary>
/// Sets Theme2 to style value 2 when constructed; every other setting comes from DefaultOptions.
/// </summary>
public sealed class ReaderOptions : DefaultOptions
{
	public ReaderOptions()
	{
		Theme2 = (ColorStyle)2;
	}
}
