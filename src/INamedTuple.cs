using System.Runtime.CompilerServices;

/// <summary>
///     A tuple-like type whose elements may carry names.
/// </summary>
/// <typeparam name="TSelf">The implementing type.</typeparam>
/// <typeparam name="T">The type of the elements.</typeparam>
public interface INamedTuple<TSelf, T> : IColorChannels<T>, IBounded2, ISpanSearcher<T>, ITuple, IAddOps<TSelf, T>, IParser<TSelf, T>
	where TSelf : INamedTuple<TSelf, T> {
	/// <summary>
	///     The names of the elements, or <see langword="null" /> when they have none.
	/// </summary>
	public static virtual string[] Names {
		get {
			return null;
		}
	}
}
