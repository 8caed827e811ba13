public interface IEnd<T>
{
	T End { get; }
}
