/// <summary>Carries a date stamp (the timestamp chain: ITimestamp, IMomentStamp, the entries).</summary>
public interface IDateStamp
{
}

/// <summary>Counts down from a timestamp (the timers and the entries).</summary>
public interface ICountdown
{
}

/// <summary>Listed with ILabelled, IDescribed and IAlternated on the labelled entries and attributes.</summary>
public interface IColorAdjustment
{
}

/// <summary>A read-only list view.</summary>
public interface IListView<T> : IReadOnlyList<T>
{
}

/// <summary>A collection whose items can be reached by index.</summary>
public interface IIndexedCollection<T> : IList<T>
{
}

/// <summary>Marks the program's own exceptions.</summary>
public interface IExceptionTag
{
}

/// <summary>Carries a footer text (FormattedTextAttribute, the loggers, SelectItem).</summary>
public interface IFootered
{
}

/// <summary>Listed beside IDescribed on SelectItem and FormattedTextAttribute.</summary>
public interface IDescribed2
{
}

/// <summary>Has a rank of type <typeparamref name="T"/> (SelectItem, FormattedTextAttribute).</summary>
public interface IRanked<T>
{
}
