using System.Runtime.CompilerServices;

public interface IColorChannels<T>
{
}
