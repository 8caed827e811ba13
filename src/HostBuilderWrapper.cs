public sealed class HostBuilderWrapper : NativeHandle
{
	public HostBuilderWrapper(NativeHandle handle)
		: base(handle)
	{
	}
}
