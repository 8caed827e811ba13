/// <summary>
/// Pairs a value of type T with a DialogOutcome kind in an immutable record struct, so equality
/// compares both fields. The static helpers build an instance from either part alone and read each
/// part back. ComponentBase3 only forwards its constructor arguments unchanged to
/// ValidatedValueField&lt;ValidationMessage&gt;.
/// </summary>
public readonly record struct TaggedValue2<T>([property: System.Text.Json.Serialization.JsonPropertyName("")] T Value = default, [property: System.Text.Json.Serialization.JsonPropertyName("")] DialogOutcome Kind = 0) : IValueHolder<T>
{
    /// <summary>
    /// Lets callers give the kind first; it forwards to the primary constructor with the arguments
    /// swapped.
    /// </summary>
    public TaggedValue2(DialogOutcome kind, T value = default)
        : this(value, kind)
    {
    }

    public static TaggedValue2<T> FromValue(T value) => new TaggedValue2<T>(value);

    public static TaggedValue2<T> FromKind(DialogOutcome kind) => new TaggedValue2<T>(kind);

    public static DialogOutcome GetKind(TaggedValue2<T> value) => value.Kind;

    public static T GetValue(TaggedValue2<T> value) => value.Value;

    public static bool AreNotEqual(TaggedValue2<T> left, TaggedValue2<T> right) => !AreEqual(left, right);

    public static bool AreEqual(TaggedValue2<T> left, TaggedValue2<T> right) => left.Equals(right);
}

public abstract class ComponentBase3 : ValidatedValueField<ValidationMessage>
{
    protected ComponentBase3(ValidationMessage _template, AppSettings2 _inline = null, object? _tag = null, Notice _measure = default, BindingOptions _style = 0)
        : base(_template, _inline, _tag, _measure, _style)
    {
    }
}
