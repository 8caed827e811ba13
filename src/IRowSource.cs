/// <summary>
/// A row contract that combines identity and label interfaces and returns localized values by
/// stage.
/// </summary>
public interface IRowSource<T> : IValueEntry, IColorAdjustment, ILabelled, IBaseLabel, IDescribed, IAlternated, IDescribable, IIdentified<ushort>, IIndexed<string>, IDefaultable<Tier3> {
    LocalizedValue<T> this[Stage4 stage] {
        get;
    }
    /// <summary>
    /// The Selector receives the row itself and an object argument and yields a T.
    /// </summary>
    System.Func<IRowSource<T>, object, T> Selector {
        get;
    }
    System.Nullable<LocalizedValue<T>> Fallback {
        get;
    }

}
