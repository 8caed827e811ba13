/// <summary>What a listing of entries looks for: a name pattern and the search options.</summary>
public struct NodeKey
{
	public NodeKey(GlobPattern name, Capabilities2 flags = Capabilities2.None)
	{
		Name = name;
		Flags = flags;
	}

	public GlobPattern Name { get; }

	public Capabilities2 Flags { get; }
}
