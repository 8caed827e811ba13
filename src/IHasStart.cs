public interface IHasStart<T>
{
	T Start { get; }
}
