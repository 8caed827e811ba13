// Markers of the property change arguments (src/PropertyChangeArgs.cs, src/ChangeEventArgs.cs);
// no member of them is called there.
public interface IChangeInfo<T>
{
}

public interface IComparableItem
{
}

public interface IDescribedItem
{
}

public interface IEntryBase
{
}

public interface IEntryOf<T>
{
}

public interface IEquatableItem
{
}

public interface IHasNewValue<T>
{
}

public interface IHasOldValue<T>
{
}

public interface IPairLike<T1, T2>
{
}

public interface IValueChange<T>
{
}

public interface IHasContext<TContext>
{
}

/// <summary>
/// Holds a value that serves as its key (read as <c>Value</c> by src/ClipboardService.cs, as <c>Key</c> by src/PropertyChangeArgs.cs).
/// </summary>
public interface IKeyed<TValue>
{
    TValue Value { get; }

    TValue Key => Value;
}
