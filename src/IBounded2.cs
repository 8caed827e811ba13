public interface IBounded2
{
	/// <summary>How many values the type holds.</summary>
	static abstract int GetCount();
}
