/*
 * Exposes Primary and Secondary as the Start and End of IExtents through default implementations.
 */
using System.Numerics;

/// <summary>
/// 2 つの値の組を表すインターフェイスです。
/// </summary>
public interface IBoundsPair2<T> : IExtents<T> where T : struct, INumber<T>
{
	T Primary { get; }

	T Secondary { get; }

	T IExtents<T>.Start => Primary;

	T IExtents<T>.End => Secondary;
}
