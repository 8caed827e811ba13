/// <summary>Filters file-system entries.</summary>
public interface IEntryFilter
{
}

/// <summary>A file-system entry that can be disposed.</summary>
public interface IDisposableEntry
{
}

/// <summary>Carries annotations.</summary>
public interface IAnnotated
{
}

/// <summary>Has a time window.</summary>
public interface IScheduleWindow
{
}

/// <summary>Owns nodes of a tree.</summary>
public interface INodeOwner
{
}

/// <summary>Finds entries by glob patterns.</summary>
public interface IGlobSource
{
}

/// <summary>A set of providers.</summary>
public interface IProviderSet
{
}

/// <summary>Resolves file types.</summary>
public interface IFileTypeResolver
{
}

/// <summary>Merges entry sources.</summary>
public interface ISourceMerger
{
}

/// <summary>Contains <typeparamref name="TRight"/> items.</summary>
public interface IContainer2<TLeft, TRight>
{
}

/// <summary>Enumerates through a cursor.</summary>
public interface IEnumerableCursor<T>
{
}

/// <summary>A source of pairs.</summary>
public interface IPairSource<TLeft, TRight>
{
}

/// <summary>Links a <typeparamref name="TRight"/> node to its <typeparamref name="TLeft"/> owner.</summary>
public interface ILinkNode<TLeft, TRight>
{
}
