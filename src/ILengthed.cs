#nullable enable

using System;
using System.Runtime.CompilerServices;

/// <summary>
/// Describes a range of values that has a length.
/// </summary>
/// <typeparam name="T0">The type of the values.</typeparam>
/// <typeparam name="T1">The type used for the length.</typeparam>
public interface ILengthed<T0, T1> :
    IInterval<T0>,
    IUniformPair<T0>,
    IValuePair<T0, T0>,
    ITuple,
    IBoundsPair<T0, T0>,
    IColorChannels<T0>,
    IBounded2,
    ISpanSearcher<T0>,
    IHasStart<T0>,
    IStartable<T0>,
    IEnd<T0>,
    Checkable
    where T0 : IComparable<T0>, IEquatable<T0>
{
    /// <summary>
    /// Gets the length.
    /// </summary>
    T1 Length { get; }
}
