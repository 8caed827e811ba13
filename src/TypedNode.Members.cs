partial class TypedNode<T0, T1, T2, T3>
{
	/// <summary>The directory that holds the entry.</summary>
	public abstract T2 Parent { get; }

	public T2 ParentDirectory => Parent;
}
