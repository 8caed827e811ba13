public interface IBoundsPair<T1, T2>
{
}
