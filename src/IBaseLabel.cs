// Contract markers the models and the change arguments list (src/ValueEntryBase.cs,
// src/ChangeEventArgs.cs, src/FileHelper.cs and many more); no member of them is called.
public interface IBaseLabel
{
}

/// <summary>Has an alternate text.</summary>
public interface IAlternated
{
    string? Text { get; }
}

/// <summary>Can be described.</summary>
public interface IDescribable
{
}

/// <summary>Keyed by a <typeparamref name="T"/>.</summary>
public interface IIndexed<T>
{
}

public interface IIdentified<T>
{
}

