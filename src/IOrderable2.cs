public interface IOrderable2<T> : IOrderable<T>, IComparableBridge<T>
{
}
