/// <summary>Has a beginning.</summary>
public interface IStartable<out T>
{
    T Beginning { get; }
}

/// <summary>Has a start.</summary>
public interface IHasStart<out T>
{
    T Start { get; }
}

/// <summary>Has an end.</summary>
public interface IEnd<out T>
{
    T End { get; }
}

/// <summary>Spans from a start to an end.</summary>
public interface IExtents<out T>
{
    T Start { get; }
    T End { get; }
}

/// <summary>Lies between a minimum and a maximum.</summary>
public interface IBounds<out T>
{
    T Min { get; }
    T Max { get; }
}

/// <summary>Indexed by <typeparamref name="T"/>.</summary>
public interface IIndexable<T>
{
}

/// <summary>A tuple compared by its items.</summary>
public interface IStructuralTuple<T>
{
}
