/// <summary>Marker of a licence resolver (ResolverBase and the resolvers on it).</summary>
public interface IResolvable
{
}

/// <summary>Marker of a resolver that provides a stored item (the cached licence).</summary>
public interface IItemProvider
{
}
