/*
 * Holds a pair of Type values compared element by element, so it can serve as a composite key. The
 * ITuple indexer exposes the two types at 0 and 1.
 */
using System.Runtime.CompilerServices;

public struct TypePair : IUniformPair<Type>, IValuePair<Type, Type>, ITuple, IBoundsPair<Type, Type>, IColorChannels<Type>, IBounded2, ISpanSearcher<Type>
{
	private readonly Type _item1;
	private readonly Type _item2;

	Type IValuePair<Type, Type>.Item1 => _item1;

	Type IValuePair<Type, Type>.Item2 => _item2;

	/// <summary>
	/// Indices other than 0 and 1 return null instead of throwing.
	/// </summary>
	object? ITuple.this[int index]
		=> index switch
		{
			1 => _item2,
			0 => _item1,
			_ => null,
		};

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public TypePair(Type item1, Type item2)
	{
		_item1 = item1;
		_item2 = item2;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public bool Equals(TypePair other)
		=> _item1 == other._item1 && _item2 == other._item2;

	public override bool Equals(object? obj)
		=> obj is TypePair other && Equals(other);

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public override int GetHashCode()
	{
		// The hash is h1*33 + h2, with overflow wrapping. For example, h1=2 and h2=5 give 66+5=71,
		// so swapped pairs usually hash differently.
		int hash = _item1.GetHashCode();
		hash = (hash << 5) + hash;
		hash += _item2.GetHashCode();
		return hash;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool operator ==(TypePair left, TypePair right)
		=> left.Equals(right);

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool operator !=(TypePair left, TypePair right)
		=> !left.Equals(right);
}
