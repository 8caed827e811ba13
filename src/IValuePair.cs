using System.Runtime.CompilerServices;

/// <summary>
///     A pair of two values.
/// </summary>
/// <typeparam name="T1">The type of the first value.</typeparam>
/// <typeparam name="T2">The type of the second value.</typeparam>
public interface IValuePair<T1, T2> : ITuple, IBoundsPair<T1, T2>
	where T1 : allows ref struct
	where T2 : allows ref struct {
	/// <summary>The first value.</summary>
	T1 Item1 {
		get;
	}

	/// <summary>The second value.</summary>
	T2 Item2 {
		get;
	}

	int ITuple.Length => 2;
}
