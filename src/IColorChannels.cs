public interface IColorChannels<T>
{
}
