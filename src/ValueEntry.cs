/*
 * Provides type-based equality as a base, and a generic entry that stores a value with a use
 * count, a UTC timestamp and switch flags. Setting IsSet to true or calling Set raises the count
 * and stamps the current time, while clearing IsSet resets both. The flags decide whether an entry
 * counts as permanent and removable. Equality and hashing cover the runtime type and all four
 * fields, and both classes build ToString output through the overridable AppendFields chain.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System.Text;

// ReSharper disable once CheckNamespace
public class TypeIdentity : IEquatable<TypeIdentity>
{
    /// <summary>
    /// Derived classes override this, so instances of different types never compare equal.
    /// </summary>
    protected virtual Type RuntimeType => typeof(TypeIdentity);
    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append($"{nameof(TypeIdentity)} {{ ");
        if (AppendFields(sb)) sb.Append(' ');
        sb.Append('}');

        return sb.ToString();
    }
    /// <summary>
    /// Returns whether anything was written; the base writes nothing, so its ToString gives
    /// "TypeIdentity { }".
    /// </summary>
    protected virtual bool AppendFields(StringBuilder builder) => false;

    public static bool operator !=(TypeIdentity first, TypeIdentity second) => !(first == second);
    /// <summary>
    /// Null-handling: two nulls are equal, and a null left side against a non-null right side is
    /// not.
    /// </summary>
    public static bool operator ==(TypeIdentity first, TypeIdentity second) => ReferenceEquals(first, second) || (first is not null && first.Equals(second));
    public override int GetHashCode() => EqualityComparer<Type>.Default.GetHashCode(RuntimeType);
    public override bool Equals(object? obj) => Equals(obj as TypeIdentity);
    /// <summary>
    /// Two instances with the same RuntimeType are equal here, whatever other state they hold.
    /// </summary>
    public virtual bool Equals(TypeIdentity? other) => ReferenceEquals(this, other) || other is not null && RuntimeType == other.RuntimeType;
}

public class ValueEntry<TColor> :
    TypeIdentity, IBindable<TColor>, IBounded<TColor>, IValueHolder<TColor>, IEditable, IUndoable,
    ICountable, Checkable, IDateStamp, ICountdown, IAddressable,
    IEquatable<ValueEntry<TColor>>
{
    private TColor _color;
    private int _count;
    private DateTime _timeUtc = DateTime.MinValue;
    private SwitchState _flip;

    /// <summary>
    /// Each closed generic reports its own type, so a ValueEntry&lt;int&gt; never equals a
    /// ValueEntry&lt;string&gt; or a plain TypeIdentity.
    /// </summary>
    protected override Type RuntimeType => typeof(ValueEntry<TColor>);

    [JsonPropertyName("")]
    public TColor Value
    {
        get => _color;
        set => _color = value;
    }

    public int Count
    {
        get => _count;
        set => _count = value;
    }

    /// <summary>
    /// Same test as the IsSet getter.
    /// </summary>
    public bool HasValue => Count > 0;

    [JsonPropertyName("")]
    public DateTime Timestamp
    {
        get => _timeUtc;
        set => _timeUtc = value;
    }

    [JsonPropertyName("")]
    public SwitchState Flags
    {
        get => _flip;
        set => _flip = value;
    }

    [JsonIgnore]
    public bool IsPermanent => (Flags & SwitchState.Touched) == 0;

    [JsonIgnore]
    public bool IsRemovable => !IsSet || IsPermanent;

    [JsonIgnore]
    public bool IsSet
    {
        get => Count > 0;
        set
        {
            // Setting true increments the count and lifts zero or negative counts to 1: 0 becomes
            // 1, 3 becomes 4, -2 becomes 1. Setting false resets both count and timestamp.
            if (value) 
            {
                if (Count < 1) Count = 1; else Count++;
                Timestamp = DateTime.UtcNow;
                return;
            }

            Count = 0;
            Timestamp = DateTime.MinValue;
        }
    }

    /// <summary>
    /// IsSet runs first, so the count and timestamp change before the value. The flags are replaced
    /// as a whole, so any bits other than Touched are cleared.
    /// </summary>
    public void Set(TColor nc = default, bool toucheed = false)
    {
        IsSet = true;
        Value = nc;
        Flags = toucheed ? SwitchState.Touched : SwitchState.None;
    }

    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append($"{nameof(ValueEntry<TColor>)} {{ ");
        if (AppendFields(sb)) sb.Append(' ');
        sb.Append('}');

        return sb.ToString();
    }
    protected override bool AppendFields(StringBuilder builder)
    {
        // The base writes nothing, so no leading separator appears and the text ends with a space
        // before the closing brace.
        if (base.AppendFields(builder)) builder.Append(", ");
        builder.Append($"{nameof(Value)} = ");
        builder.Append(Value);
        builder.Append(", ");
        builder.Append($"{nameof(Count)} = ");
        builder.Append(Count.ToString());
        builder.Append(", ");
        builder.Append($"{nameof(HasValue)} = ");
        builder.Append(HasValue.ToString());
        builder.Append(", ");
        builder.Append($"{nameof(Timestamp)} = ");
        builder.Append(Timestamp.ToString());
        builder.Append(", ");
        builder.Append($"{nameof(Flags)} = ");
        builder.Append(Flags.ToString());
        builder.Append(", ");
        builder.Append($"{nameof(IsPermanent)} = ");
        builder.Append(IsPermanent.ToString());
        builder.Append(", ");
        builder.Append($"{nameof(IsRemovable)} = ");
        builder.Append(IsRemovable.ToString());
        builder.Append(", ");
        builder.Append($"{nameof(IsSet)} = ");
        builder.Append(IsSet.ToString());

        return true;
    }

    public static bool operator !=(ValueEntry<TColor> first, ValueEntry<TColor> second) => !(first == second);
    public static bool operator ==(ValueEntry<TColor> first, ValueEntry<TColor> second) => ReferenceEquals(first, second) || (first is not null && first.Equals(second));
    /// <summary>
    /// Every field feeds the hash, so an entry kept in a hashed collection must not change while
    /// stored.
    /// </summary>
    public override int GetHashCode() =>
        (((base.GetHashCode() * -1521134295 + EqualityComparer<TColor>.Default.GetHashCode(_color!)) * -1521134295 +
            EqualityComparer<int>.Default.GetHashCode(_count)) * -1521134295 +
            EqualityComparer<DateTime>.Default.GetHashCode(_timeUtc)) * -1521134295 +
        EqualityComparer<SwitchState>.Default.GetHashCode(_flip);
    public override bool Equals(object? obj) => Equals(obj as ValueEntry<TColor>);
    /// <summary>
    /// Sends the base-typed overload to the typed one, so a comparison made through TypeIdentity
    /// still checks every field. Being sealed, it leaves subclasses only the typed overload to
    /// override.
    /// </summary>
    public sealed override bool Equals(TypeIdentity? other) => Equals(other as ValueEntry<TColor>);
    /// <summary>
    /// base.Equals returns false for a null other, so the field reads after it never touch null.
    /// </summary>
    public virtual bool Equals(ValueEntry<TColor>? other) =>
        ReferenceEquals(this, other) || (base.Equals(other) &&
            EqualityComparer<TColor>.Default.Equals(_color, other._color) &&
            EqualityComparer<int>.Default.Equals(_count, other._count) &&
            EqualityComparer<DateTime>.Default.Equals(_timeUtc, other._timeUtc) &&
            EqualityComparer<SwitchState>.Default.Equals(_flip, other._flip));
}
