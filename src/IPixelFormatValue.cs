/// <summary>A pixel layout with channels of type TChannel (the LockedBitmap version calls it INativeModeDefine).</summary>
public interface IPixelFormatValue<TSelf, TChannel> : INativeModeDefine<TSelf, TChannel>, IElementKind
{
}

public interface IChannelValue<TChannel> : INativeModeCast<TChannel>
{
}
