/// <summary>A pixel of channels of type TChannel; the other versions name it IPixelFormatValue.</summary>
public interface IPixel<TSelf, TChannel> : IPixelFormatValue<TSelf, TChannel>, IChannelValue<TChannel>, ILabeled
{
}
