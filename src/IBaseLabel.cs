// Contract markers the models and the change arguments list (src/Localize.cs,
// src/TransientObservablePropertyException.cs, src/FileHelper.cs and many more); no member of them is called.
public interface IBaseLabel
{
}

public interface IColorAdjustment
{
}

public interface IDescribable
{
}

public interface IDisplayable
{
}

public interface IDefaultable<T>
{
}

public interface IIndexed<T>
{
}

public interface IIdentified<T>
{
}

public interface IOrderable<T>
{
}

public interface IOrderable2<T>
{
}

public interface IStructuralTuple<T>
{
}

public interface IBoundsPair<T1, T2>
{
}

public interface IColorChannels<T>
{
}
