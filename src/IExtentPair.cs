/*
 * Maps Lead and Trail onto the Min and Max of IBounds through default implementations.
 */
using System.Numerics;

/// <summary>
/// 先頭と末尾の値の組を表すインターフェイスです。
/// </summary>
public interface IExtentPair<T> : IBounds<T> where T : struct, INumber<T>
{
	T Lead { get; }

	T Trail { get; }

	T IBounds<T>.Min => Lead;

	T IBounds<T>.Max => Trail;
}
