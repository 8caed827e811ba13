using System;
using System.Runtime.CompilerServices;

/// <summary>A value with a fixed number of components.</summary>
public interface IBounded2
{
    static virtual int GetCount() => 0;
    static virtual int ComponentCount => 0;

    static virtual int __n414a707c9f6230c706675fa1() => 0;
}

/// <summary>A tuple of components of type <typeparamref name="T"/>.</summary>
public interface IColorChannels<T>
{
}

/// <summary>A pair of bounds of types <typeparamref name="T1"/> and <typeparamref name="T2"/>.</summary>
public interface IBoundsPair<T1, T2>
    where T1 : allows ref struct
    where T2 : allows ref struct
{
}

/// <summary>Adds and subtracts a scalar.</summary>
public interface IAddOps<TSelf, TScalar>
{
}

/// <summary>Adds two values component by component.</summary>
public interface IColorAdd<TSelf, TScalar>
{
}

/// <summary>Builds the value from <typeparamref name="TSource"/>.</summary>
public interface IFactory<TSource, TSelf> where TSelf : IFactory<TSource, TSelf>
{
}

