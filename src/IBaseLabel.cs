/// <summary>Carries a label.</summary>
public interface IBaseLabel
{
}

/// <summary>Can be addressed.</summary>
public interface IAddressable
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

/// <summary>Has a default of kind <typeparamref name="T"/>.</summary>
public interface IDefaultable<T>
{
}

/// <summary>Holds a value.</summary>
public interface IValueHolder<T>
{
}

/// <summary>Provides a <typeparamref name="T"/>.</summary>
public interface IProvider<T>
{
}

/// <summary>A list of segments of type <typeparamref name="TSegment"/>.</summary>
public interface ISegmentedList<TSelf, TSegment>
{
}

/// <summary>Has file attributes.</summary>
public interface IAttributed
{
    System.IO.FileAttributes? Attributes { get; set; }
    static virtual System.IO.FileAttributes SupportedAttributes => default;
}

/// <summary>Carries an optional time stamp.</summary>
public interface ITimestamped
{
    System.DateTime? OptionalTimestamp { get; }
}
