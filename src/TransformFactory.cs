using System.Numerics;
using System.Runtime.CompilerServices;

/// <summary>
/// 範囲から矩形を作成するメソッドを定義した静的クラスです。
/// </summary>
public static class TransformFactory
{
	/// <summary>
	/// 指定した位置と範囲から矩形を作成します。
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static RectangleValue<T> CreateRange<TBounds, T>(TBounds bounds, T x = default, T y = default)
		where TBounds : IBounds<T>, allows ref struct
		where T : struct, INumber<T>
		=> new(x, y, bounds.Min, bounds.Max);
}
