/// <summary>A comparer that both orders and tests for equality.</summary>
public interface IFullComparer<in T> : IComparerBridge<T>, IEqualityBridge<T>
{
}
