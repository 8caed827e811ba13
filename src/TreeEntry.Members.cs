partial class TreeEntry<TGateway, TEntry, TDirectory, TFile>
{
	/// <summary>The directory that holds the entry.</summary>
	public abstract TDirectory Parent { get; }

	public TDirectory ParentNode => Parent;
}
