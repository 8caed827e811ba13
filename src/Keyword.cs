/*
 * Represents a keyword that is either one of seven known kinds or, when the text names none of
 * them, the raw text itself. Building from a string first tries to parse a kind name and keeps the
 * text only if parsing yields Unspecified. Text, equality, hashing and WriteTo all branch on that
 * split: known kinds go by Kind and free text goes by the stored string. Shared instances such as
 * Auto and Unset are chosen once, at type initialization, from PlatformInfo checks.
 */
#pragma warning disable CS0660,CS0661,CS1587,CS1591,CS1712,IDE1006
using System;
using System.Runtime.CompilerServices;
using System.Text;

public readonly struct Keyword
        : IEquatable<Keyword>,
          IEquatable<Keyword.KeywordKind>,
          IEquatable<string>,
          IAddressable,
          ILabelled,
          IBaseLabel,
          ITextValue<Keyword>,
          IParsable<Keyword>,
          IStringBuilderVisitor
{
    public enum KeywordKind
    {
        Unspecified = default,

        [TextAttribute("ᢋᣉᣛ")] Kind1 = 1,
        [TextAttribute("ᢋᣉᣜ")] Kind2 = 2,
        [TextAttribute("ᢋᣉᣝ")] Kind3 = 3,
        [TextAttribute("ᢋᣉᣞ")] Kind4 = 4,
        [TextAttribute("ᢋᣉᣟ")] Kind5 = 5,
        [TextAttribute("ᢋᣉᣠ")] Kind6 = 6,
        [TextAttribute("ᢋᣉᣡ")] Kind7 = 7,

    }

    /// <summary>
    /// Windows Vista or later gets Kind3, older Windows gets Kind2 and any other platform gets
    /// Kind1.
    /// </summary>
    public static readonly Keyword Auto = PlatformInfo.Windows
       ? PlatformInfo.WindowsVistaOrLater
       ? new Keyword(KeywordKind.Kind3)
       : new Keyword(KeywordKind.Kind2)
       : new Keyword(KeywordKind.Kind1);

    public static readonly Keyword Inherit = PlatformInfo.Windows
       ? new Keyword(KeywordKind.Kind4)
       : new Keyword(KeywordKind.Kind4);

    public static readonly Keyword Initial =
       PlatformInfo.Windows
     ? PlatformInfo.WindowsVistaOrLater
     ? new Keyword(KeywordKind.Kind1)
     : new Keyword(KeywordKind.Kind1)
     : new Keyword(KeywordKind.Kind1);

    /// <summary>
    /// Only Windows 10 or later gets Kind7; every other case gets Kind5.
    /// </summary>
    public static readonly Keyword Unset =
       PlatformInfo.Windows
     ? PlatformInfo.Windows10OrLater
     ? new Keyword(KeywordKind.Kind7)
     : new Keyword(KeywordKind.Kind5)
     : new Keyword(KeywordKind.Kind5);

    public static readonly Keyword Small = new(KeywordKind.Kind1);
    public static readonly Keyword Medium = new(KeywordKind.Kind2);
    public static readonly Keyword Large = new(KeywordKind.Kind3);
    /// <summary>
    /// XLarge maps to Kind5, not Kind4; Kind4 is the value Inherit uses.
    /// </summary>
    public static readonly Keyword XLarge = new(KeywordKind.Kind5);
    public static readonly Keyword XXLarge = new(KeywordKind.Kind6);
    public static readonly Keyword XXXLarge = new(KeywordKind.Kind7);

    /// <summary>
    /// Null or empty input yields the all-default keyword. Text that parses to a kind drops the
    /// string; otherwise the string is kept as free text.
    /// </summary>
    public Keyword(string value)
    {
        if (StringHelpers.IsNullOrEmptyText(value)) { kind = default; text = default; return; }
        kind = EnumHelpers.ParseName<KeywordKind>(value, default, false);
        text = kind is KeywordKind.Unspecified ? value : default;
    }

    public static Keyword Parse(string s, IFormatProvider? provider)
    => new(s);

    /// <summary>
    /// The result is always built, even for null input. The return value is false only for null or
    /// empty strings, and unknown text still succeeds as free text.
    /// </summary>
    public static bool TryParse(string? s, IFormatProvider? provider,
      out Keyword result)
    {
        result = new(s);
        return !string.IsNullOrEmpty(s);
    }
    public Keyword(KeywordKind kind)
    { this.kind = kind;text = default; }

    private readonly string? text;

    private readonly KeywordKind kind;
    public KeywordKind Kind => kind;

    /// <summary>
    /// IsEmpty is also true for free-text keywords, because it looks only at Kind; use HasContent
    /// to tell whether any text is held.
    /// </summary>
    public bool IsEmpty
    => Kind == KeywordKind.Unspecified;

    public string Text
    {
        get
        {
            var value = IsEmpty
              ? text
              : EnumDisplay.GetGroupName(Kind, null);
            return value ?? "";
        }
    }

    string ILabelled.Label => Text;

    public bool HasContent
    => Kind != KeywordKind.Unspecified
    || !string.IsNullOrEmpty(text);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public
    override bool Equals(object? obj) => obj is Keyword other
         && Equals(other);

    /// <summary>
    /// A known kind compares by Kind alone. An Unspecified keyword equals only another Unspecified
    /// one with the same text, compared with ordinal string equality.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(Keyword other)
    => !IsEmpty ? Kind == other.Kind :
        other.IsEmpty && text == other.text;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public
    override int GetHashCode()
    => Kind != default ? (int)Kind :
        text?.GetHashCode(StringComparison.Ordinal) ?? default;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(KeywordKind other) => Kind == other;

    /// <summary>
    /// Free text matches through StringHelpers.EqualsOrBothEmpty, and any keyword also matches the
    /// group name of its Kind.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Equals(string? other)
    => (Kind is KeywordKind.Unspecified && StringHelpers.EqualsOrBothEmpty(text, other, true)) ||
        other == EnumDisplay.GetGroupName(Kind, null);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool Equal(Keyword left, Keyword right) => left.Equals(right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool NotEqual(Keyword left, Keyword right)
    => !left.Equals(right);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public
    override string ToString() => Text;

    /// <summary>
    /// Returns false and leaves the builder untouched when there is neither a kind nor text.
    /// </summary>
    public bool WriteTo(StringBuilder builder)
    {
        if (!HasContent) return false;
        builder.Append(Text);
        return true;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static KeywordKind GetKind(Keyword keyword)
    => keyword.Kind;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Keyword FromKind(KeywordKind kind)
    => new(kind);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static
    string GetText(Keyword keyword) => keyword.Text;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static
    Keyword FromTextValue(string value) => new(value);

}
