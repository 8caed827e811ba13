using System.Runtime.CompilerServices;

public interface IColorChannels<T> : ITuple, IBounded2, ISpanSearcher<T>
{
}
