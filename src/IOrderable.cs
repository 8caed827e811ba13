using System;

/// <summary>A value with an order and an equality of its own; always listed with <see cref="IComparable{T}"/> and <see cref="IEquatable{T}"/>.</summary>
public interface IOrderable<T>
    where T : allows ref struct
{
}

/// <summary>A second ordering of a value against <typeparamref name="T"/>.</summary>
public interface IOrderable2<T>
{
}
