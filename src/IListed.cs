/// <summary>A node of a list (the base of <see cref="ILinkedNode{T}"/>).</summary>
public interface IListed<T>
{
}

/// <summary>A list with a current position.</summary>
public interface IItemList<T>
{
    int Index { get; }
}

// Obfuscated bases of the cursor and chain interfaces; no members are used.
public interface aio<T>
{
}

public interface abr<T>
{
}

public interface adu<T>
{
}

public interface adv<T>
{
}

public interface adw<T>
{
}

public interface ace<T>
{
}

public interface wu<T>
{
}
