/// <summary>A feature or limit of the edition table read against the current plan.</summary>
public readonly struct FeatureRef<T>
{
    public FeatureRef(IRowSource<T> source, object context)
    {
        Source = source;
        Context = context;
    }

    public IRowSource<T> Source { get; }

    public object Context { get; }

    public T Value => Source.Selector != null ? Source.Selector(Source, Context) : Source.GetOrFallback(Source.Fallback.HasValue ? new MaybeValue<T>(Source.Fallback.Value.Value) : default);

    public T DefaultValue => Source[default(Stage4)].Value;

    public static bool ToValue(FeatureRef<bool> feature) => feature.Value;
}
