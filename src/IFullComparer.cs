/// <summary>Compares and tells equality of values.</summary>
public interface IFullComparer<T> : IComparerBridge<T>, IEqualityBridge<T>
{
}
