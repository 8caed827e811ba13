/*
 * Defines an immutable error value, ErrorDetail, made of a code and an optional text, with ordinal
 * equality and a "Code: Text" summary that ToString and FormatText both return. It also defines a
 * small class chain for messages built from a prefix and a text. ErrorDetail's two fields are set
 * once by its constructor, and FromCode, FromTuple and the shared empty instance all go through
 * that constructor. Message2 is the mutable counterpart: its FormatText chooses the prefix or the
 * display text from the permissions flags. IMessage supplies default Value and Format members that
 * fall back from Text to FormatText.
 */
using global::System;
using global::System.Collections.Generic;
using global::System.Diagnostics;
using global::System.Runtime.CompilerServices;
using global::System.Text.Json.Serialization;

public readonly struct ErrorDetail : Checkable, IDescribable, IBaseLabel, IAlternated, IMessage, IClosable, IFormattableText, IFormattable, IReadOnlyHolder<global::System.String>, global::System.IEquatable<ErrorDetail>, IFactory<(global::System.String Name, global::System.String? Suffix), ErrorDetail>, IFactory<global::System.String, ErrorDetail>, IDefaultProvider<ErrorDetail>
{
    readonly global::System.String code;
    readonly global::System.String? text;
    public static ErrorDetail Empty() => empty;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ErrorDetail(global::System.String code, global::System.String? text = default) => (this.code, this.text) = (code, text);
    /// <summary>
    /// True only when both Code and Text are null or empty by StringHelpers.IsNullOrEmptyText;
    /// Checkable.IsEmpty reports this same value.
    /// </summary>
    public bool IsComplete => StringHelpers.IsNullOrEmptyText(Code) && StringHelpers.IsNullOrEmptyText(Text);
    public global::System.String Code => code;
    public global::System.String? Text => text;
    /// <summary>
    /// The colon and space are added only when Text has content: code "E1" with text "Disk full"
    /// gives "E1: Disk full", while a null or empty Text gives just "E1".
    /// </summary>
    public global::System.String Summary => !StringHelpers.IsNullOrEmptyText(Text) ? Code + ": " + Text : Code;
    bool Checkable.IsEmpty => IsComplete;
    /// <summary>
    /// Ignores permissions, format and provider; every call returns Summary.
    /// </summary>
    public global::System.String FormatText(Permissions permissions = Permissions.Default, global::System.String? format = default, IFormatProvider? provider = default) => Summary;
    static ErrorDetail IDefaultProvider<ErrorDetail>.Default => empty;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(ErrorDetail other) => Code == other.Code && Text == other.Text;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals(object? obj) => obj switch
    {
        ErrorDetail { } c => Equals(c),
        _ => false
        ,
    };

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode() => Code.GetHashCode(StringComparison.Ordinal) ^ (Text?.GetHashCode(StringComparison.Ordinal) ?? 0);
    public override string ToString() => Summary;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool AreEqual(ErrorDetail left, ErrorDetail right) => left.Equals(right);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool AreNotEqual(ErrorDetail left, ErrorDetail right) => !left.Equals(right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ErrorDetail FromCode(global::System.String code) => new(code ?? "", default);
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ErrorDetail FromTuple((global::System.String Item1, global::System.String? Item2) value) => new(value.Item1, value.Item2);

    /// <summary>
    /// Static field initializers run before any static member is used, so Empty() sees this
    /// instance even though it is declared further down.
    /// </summary>
    private static readonly ErrorDetail empty = new("", null);
}

public abstract class ComponentBase2 : IClosable
{
    protected ComponentBase2() { }
}

public abstract class FormattableBase : ComponentBase2, IClosable, IFormattableText, IFormattable
{
    /// <summary>
    /// Subclasses that keep this implementation get their ToString() result, with null turned into
    /// an empty string.
    /// </summary>
    public virtual global::System.String FormatText(Permissions permissions = Permissions.Default, global::System.String? format = default, IFormatProvider? provider = default) => ToString() ?? "";
    protected FormattableBase() { }
}

public class Message2 : FormattableBase, IMessage, IClosable, IFormattableText, IFormattable, IDescribable, IBaseLabel, IAlternated, IReadOnlyHolder<global::System.String>, Checkable
{
    protected global::System.String prefix;
    protected global::System.String text;

    [JsonPropertyName("")]
    public virtual global::System.String Prefix { get => prefix; set => prefix = value; }
    public virtual global::System.String Text { get => text; set => text = value; }
    /// <summary>
    /// Uses ?? rather than an emptiness test, so an empty but non-null text still wins over the
    /// prefix.
    /// </summary>
    public virtual global::System.String DisplayText => text ?? prefix ?? "";
    bool Checkable.IsEmpty => HasPrefixAndText;
    /// <summary>
    /// True only when both fields are null or empty; Checkable.IsEmpty reports this value.
    /// </summary>
    public bool HasPrefixAndText => StringHelpers.IsNullOrEmptyText(prefix) && StringHelpers.IsNullOrEmptyText(text);
    /// <summary>
    /// Requires both the prefix and the text to have text, not just one of them.
    /// </summary>
    public bool HasAnyPrefix => StringHelpers.HasText(prefix) && StringHelpers.HasText(text);

    public override string FormatText(Permissions permissions = Permissions.Default, string? format = default, IFormatProvider? provider = default)
    {
        // The prefix is chosen only when the Abbreviated flag is set and the prefix has text; with
        // Permissions.Default, or with a blank prefix, DisplayText is returned.
        var usePrefix = (permissions & Permissions.Abbreviated) != default && StringHelpers.HasText(prefix);
        return usePrefix ? prefix : DisplayText;
    }
    public override string ToString() => DisplayText;
}

public interface IMessage : IClosable, IFormattableText, IFormattable, IDescribable, IBaseLabel, IAlternated, IReadOnlyHolder<global::System.String>, Checkable
{
    /// <summary>
    /// Falls back from IAlternated's Text to FormatText() and finally to an empty string.
    /// </summary>
    global::System.String IReadOnlyHolder<global::System.String>.Value => ((IAlternated)this).Text ?? FormatText() ?? "";
    /// <summary>
    /// Ignores all three arguments and returns Value.
    /// </summary>
    public global::System.String Format(Permissions permissions, global::System.String format, IFormatProvider? provider) => ((IReadOnlyHolder<global::System.String>)this).Value ?? "";
}
