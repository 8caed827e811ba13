using System.Text.Json.Serialization;

#pragma warning disable IDE0060 // Remove unused parameter
#pragma warning disable IDE0028

public abstract class ReactiveBase : DataEntity, IViewModel, IReactiveSource
{
    private static readonly GroupingDictionary<Type, Type> _typeMap = new();

    public static bool IsRuntimeEnabled => ComparerFactory.IsProcessPathMatch;

    public static GroupingDictionary<Type, Type> TypeMap => _typeMap;

    protected static ValidatedProperty<T> CreateObservable<T>(T? initialValue, Action<ValidatedProperty<T>>? configure = null,
        ValidateFunc<T?, string?> errorSelector = null,
        PublishedSubjectOptions markInMutation = PublishedSubjectOptions.MarkInMutation)
    {
        ValidatedProperty<T> cValue = new(initialValue!, errorSelector, markInMutation);
        configure?.Invoke(cValue);
        return cValue;
    }

    protected static ValidatedProperty<T> CreateObservableWith<T, TState>(T? initialValue, TState state,
        Action<ValidatedProperty<T>, TState>? configure = null,
        ValidateFunc<T, string?> errorSelector = null, PublishedSubjectOptions markInMutation = PublishedSubjectOptions.MarkInMutation)
    {
        ValidatedProperty<T> cValue = new(initialValue!, errorSelector, markInMutation);
        configure?.Invoke(cValue, state);
        return cValue;
    }

    protected static ValueSubject<T> CreateIndexedObservable<T, TState>(T? initialValue, TState state,
        Action<ValueSubject<T>, TState>? configure = null,
        PublishedSubjectOptions markInMutation = PublishedSubjectOptions.MarkInMutation)
    {
        ValueSubject<T> cValue = new(initialValue!, markInMutation);
        configure?.Invoke(cValue, state);
        return cValue;
    }
}
