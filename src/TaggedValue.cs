public readonly partial struct TaggedValue<T> : IValueHolder<T>, Checkable, IDescribable, IBaseLabel, IAlternated, IMessage, IClosable, IFormattableText, global::System.IFormattable, IReadOnlyHolder<global::System.String>, global::System.IEquatable<TaggedValue<T>>, global::System.IEquatable<ErrorDetail>, IFactory2<T, TaggedValue<T>>
{
    /// <summary>
    /// The carried value; it plays no part in equality or hashing.
    /// </summary>
    readonly T value;
    readonly ErrorDetail detail;

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public TaggedValue(T item, global::System.String code, global::System.String? text = default) => (value, detail) = (item, new ErrorDetail(code, text));
    public T Value2 => value;
    public global::System.String? Text => detail.Text;
    /// <summary>
    /// True only when both the code and the text are null or empty, as ErrorDetail defines it.
    /// </summary>
    bool Checkable.IsEmpty => ((Checkable)detail).IsEmpty;
    public global::System.String FormatText(Permissions permissions = Permissions.Default, global::System.String? format = default, global::System.IFormatProvider? provider = default) => detail.FormatText(permissions, format, provider);
    /// <summary>
    /// A static interface member, reached only through the IFactory2 type parameter; it returns the
    /// carried value.
    /// </summary>
    static T IFactory2<T, TaggedValue<T>>.Create(TaggedValue<T> source) => source.value;
    public bool IsDefault { get; }
    public global::System.String Code => detail.Code;
    public global::System.String Message { get; }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public bool Equals(TaggedValue<T> other) => ErrorDetail.AreEqual(detail, other.detail);
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public bool Equals(ErrorDetail other) => ErrorDetail.AreEqual(detail, other);
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public override bool Equals(global::System.Object? obj) => obj switch
    {
        TaggedValue<T> { } c => Equals(c),
        ErrorDetail { } c => Equals(c),
        _ => false
        ,
    };

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public override global::System.Int32 GetHashCode() => Code.GetHashCode(global::System.StringComparison.Ordinal) ^ (Text?.GetHashCode(global::System.StringComparison.Ordinal) ?? 0);
    /// <summary>
    /// Returns Message, not the detail's summary.
    /// </summary>
    public override string ToString() => Message;

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static bool IsEqual(TaggedValue<T> left, TaggedValue<T> right) => left.Equals(right);
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static bool IsNotEqual(TaggedValue<T> left, TaggedValue<T> right) => !left.Equals(right);

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static T GetValue(TaggedValue<T> tagged) => tagged.Value2;
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static ErrorDetail GetDetail(TaggedValue<T> tagged) => tagged.detail;
}
