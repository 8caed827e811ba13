public interface IStartable<out T>
{
	T Beginning { get; }
}
