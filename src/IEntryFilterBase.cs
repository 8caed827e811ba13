/// <summary>Decides which listed entries are kept.</summary>
public interface IEntryFilterBase<in TEntry>
{
	bool Validate(TEntry entry);
}

public interface IFileFilter<in TEntry> : IEntryFilterBase<TEntry>
{
}

public interface IDirectoryFilter<in TEntry> : IEntryFilterBase<TEntry>
{
}

/// <summary>An entry that can be made from a path.</summary>
public interface IEntryFactoryBase<TEntry> where TEntry : IEntryFactoryBase<TEntry>
{
	static abstract TEntry FromPath(string path);
}
