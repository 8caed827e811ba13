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

	/// <summary>
	/// The rectangle (the whole of bounds when null) cut to bounds at the origin; when strict, a rectangle that
	/// doesn't lie within bounds throws a <see cref="KindOptions"/> of the given kind.
	/// </summary>
	public static RectangleValue<T> Clip<TBounds, T>(TBounds bounds, RectangleValue<T>? rectangle, bool strict, KindOptions.ElementKind kind)
		where TBounds : IBounds<T>, allows ref struct
		where T : struct, INumber<T>
	{
		var all = CreateRange<TBounds, T>(bounds);
		if (!rectangle.HasValue)
			return all;
		var r = rectangle.Value;
		T left = T.Max(r.X, all.X), top = T.Max(r.Y, all.Y);
		T right = T.Min(r.X + r.Width, all.X + all.Width), bottom = T.Min(r.Y + r.Height, all.Y + all.Height);
		if (strict && (left != r.X || top != r.Y || right != r.X + r.Width || bottom != r.Y + r.Height))
			throw new KindOptions(kind);
		return new(left, top, T.Max(right - left, T.Zero), T.Max(bottom - top, T.Zero));
	}

	/// <summary>The size, no larger than max in either dimension.</summary>
	public static SizeValue<T> Limit<T>(SizeValue<T> size, SizeValue<T> max) where T : struct, INumber<T>
		=> new(T.Min(size.Width, max.Width), T.Min(size.Height, max.Height));

	/// <summary>The size multiplied by factor.</summary>
	public static SizeValue<T> Scale<T>(SizeValue<T> size, double factor) where T : struct, INumber<T>
		=> new(T.CreateTruncating(double.CreateTruncating(size.Width) * factor), T.CreateTruncating(double.CreateTruncating(size.Height) * factor));

	/// <summary>A rectangle of the size (no larger than bounds) inside bounds: centred, or at the top left.</summary>
	public static RectangleValue<T> Fit<T>(RectangleValue<T> bounds, SizeValue<T> size, bool center) where T : struct, INumber<T>
	{
		var fitted = Limit(size, bounds.Size);
		var two = T.One + T.One;
		return center
			? new(bounds.X + (bounds.Width - fitted.Width) / two, bounds.Y + (bounds.Height - fitted.Height) / two, fitted.Width, fitted.Height)
			: new(bounds.X, bounds.Y, fitted.Width, fitted.Height);
	}
}
