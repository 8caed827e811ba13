public sealed class ReaderOptions : DefaultOptions
{
	public ReaderOptions()
	{
		tlr = (ColorStyle)2;
	}
}
