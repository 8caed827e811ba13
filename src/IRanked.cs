public interface IRanked<T>
{
}
