/*
 * Attribute holding one settable value of T, with equality, hashing and ToString all based on that
 * value.
 */
#pragma warning disable IDE0130

using System.Collections.Generic;
using System.Text.Json.Serialization;

public class ValueHolderAttribute<T> : DescriptorAttribute, IBindable<T>, IBounded<T>, IValueHolder<T>
{
    /// <summary>
    /// There is one Empty instance per closed T, holding default(T), so IsDefaultAttribute is true
    /// whenever Value equals default(T).
    /// </summary>
    private static readonly ValueHolderAttribute<T> empty = new ValueHolderAttribute<T>();

    private T heldValue;

    public static ValueHolderAttribute<T> Empty => empty;

    public ValueHolderAttribute()
        : this(default(T))
    {
    }

    public ValueHolderAttribute(T value)
    {
        Value = value;
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(obj, this))
            return true;

        // Uses EqualityComparer<T>.Default, so two null values are equal; because Value is
        // settable, equality and hash change along with it.
        return obj is ValueHolderAttribute<T> other
            && EqualityComparer<T>.Default.Equals(other.Value, Value);
    }

    public override int GetHashCode()
        => Value?.GetHashCode() ?? 0;

    public override bool IsDefaultAttribute()
        => Equals(Empty);

    public override string ToString()
        => Value?.ToString() ?? "";

    [JsonPropertyName("")]
    public T Value
    {
        get => heldValue;
        set => heldValue = value;
    }

    /// <summary>
    /// A null holder throws NullReferenceException.
    /// </summary>
    public static T GetValue(ValueHolderAttribute<T> holder)
        => holder.Value;
}
