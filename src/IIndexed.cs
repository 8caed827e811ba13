public interface IIndexed<T>
{
}
