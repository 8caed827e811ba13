/*
 * Holds a set of text parts (primary, secondary, alternate, prefix, suffix, footer and hint) plus
 * a symbol character, options and priority, as an attribute that can be applied many times to any
 * target. Its members carry JsonPropertyName for System.Text.Json. Every constructor funnels into
 * the full one, which assigns through the init accessors, so each string passes through
 * StringRestorer.Restore just as it would in an object initializer. The secondary, alternate,
 * prefix and suffix getters fall back to Primary only when HasFallback is true and their own value
 * is empty text. Equality covers all text parts plus symbol, key, options and priority, GetPart
 * selects one part by PartKind, and ToString picks a display text from them.
 */
#pragma warning disable IDE0130

using System;
using System.Text.Json.Serialization;

[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
public class FormattedTextAttribute : KeyedAttribute, IColorAdjustment, ILabelled, IBaseLabel, IDescribed, IAlternated, IDescribable, IFootered, IDefaultable<string>, IDescribed2, IRanked<int>
{
    /// <summary>
    /// Shared instance built by the parameterless constructor; IsDefaultAttribute compares against
    /// it by value, not by reference.
    /// </summary>
    public static readonly FormattedTextAttribute Default = new FormattedTextAttribute();

    /// <summary>
    /// U+200B is the "no symbol" value: ToString only shows Symbol when it differs from it.
    /// </summary>
    private readonly char symbol = '\u200B';
    private readonly string primary = "";
    private string secondary = "";
    private string alternate = "";
    private string prefix = "";
    private string suffix = "";
    private readonly string footer = "";
    private readonly bool hasFallback;
    private readonly string hint;
    private readonly string description;
    private readonly CodeKind options;
    private readonly int priority;

    public FormattedTextAttribute()
        : this("", "", "", '\u200B', "", "", "", default)
    {
    }

    /// <summary>
    /// Only secondary and symbol are set; the full constructor takes secondary in the third
    /// position, after alternate, so it is passed there.
    /// </summary>
    public FormattedTextAttribute(string secondary, char symbol, CodeKind options = default)
        : this("", "", secondary, symbol, "", "", "", options)
    {
    }

    public FormattedTextAttribute(string primary, string secondary, char symbol, CodeKind options = default)
        : this(primary, "", secondary, symbol, "", "", "", options)
    {
    }

    /// <summary>
    /// Suffix is not a parameter here; it can only be set through its init accessor in an object
    /// initializer.
    /// </summary>
    public FormattedTextAttribute(string primary, string alternate = "", string secondary = "", char symbol = '\u200B',
        string prefix = "", string footer = "", string key = "", CodeKind options = default)
        : base(key)
    {
        Primary = primary;
        Alternate = alternate;
        Secondary = secondary;
        Symbol = symbol;
        Prefix = prefix;
        Footer = footer;
        Options = options;
    }

    /// <summary>
    /// Compares through the public getters, so fallback values produced under HasFallback take part
    /// rather than the raw fields.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (ReferenceEquals(obj, this))
            return true;

        return obj is FormattedTextAttribute other
            && other.Symbol == Symbol
            && other.Primary == Primary
            && other.Secondary == Secondary
            && other.Alternate == Alternate
            && other.Prefix == Prefix
            && other.Suffix == Suffix
            && other.Footer == Footer
            && other.Key == Key
            && other.Options == Options
            && other.Hint == Hint
            && other.Description7 == Description7
            && other.Priority == Priority;
    }

    /// <summary>
    /// Hashes only Primary with ordinal comparison; this stays consistent with Equals because equal
    /// instances must have equal Primary under string's ordinal ==.
    /// </summary>
    public override int GetHashCode()
        => StringComparer.Ordinal.GetHashCode(Primary);

    public override string ToString()
    {
        // Nests StringHelpers.FirstNonEmpty so that Primary is tried before Secondary, and both
        // before Suffix.
        var text = StringHelpers.FirstNonEmpty(StringHelpers.FirstNonEmpty(Primary, Secondary), Suffix);

        // With no text, a real symbol becomes a one-character string, e.g. '*' gives "*"; U+200B
        // falls back to base.ToString(), which gives the type name.
        if (StringHelpers.IsNullOrEmptyText(text))
            return Symbol != '\u200B'
                ? new string(Symbol, 1)
                : base.ToString();

        return text;
    }

    [JsonPropertyName("")]
    public char Symbol
    {
        get => symbol;
        init => symbol = value;
    }

    [JsonPropertyName("")]
    public string Primary
    {
        get => primary;
        init => primary = StringRestorer.Restore(value);
    }

    [JsonPropertyName("")]
    public string Secondary
    {
        // Returns the stored value unless HasFallback is set and the value is empty text, in which
        // case Primary is used; Alternate, Prefix and Suffix follow the same rule.
        get => !HasFallback || !StringHelpers.IsNullOrEmptyText(secondary) ? secondary : Primary;
        init => secondary = StringRestorer.Restore(value);
    }

    [JsonPropertyName("")]
    public string Alternate
    {
        get => !HasFallback || !StringHelpers.IsNullOrEmptyText(alternate) ? alternate : Primary;
        init => alternate = StringRestorer.Restore(value);
    }

    [JsonPropertyName("")]
    public string Prefix
    {
        get => !HasFallback || !StringHelpers.IsNullOrEmptyText(prefix) ? prefix : Primary;
        init => prefix = StringRestorer.Restore(value);
    }

    [JsonPropertyName("")]
    public string Suffix
    {
        get => !HasFallback || !StringHelpers.IsNullOrEmptyText(suffix) ? suffix : Primary;
        init => suffix = StringRestorer.Restore(value);
    }

    [JsonPropertyName("")]
    public string Footer
    {
        get => footer;
        init => footer = StringRestorer.Restore(value);
    }

    public bool HasFallback => hasFallback;

    [JsonPropertyName("")]
    public string Hint
    {
        get => hint;
        init => hint = StringRestorer.Restore(value);
    }

    public string Description7 => description;

    public string Label => Primary;

    /// <summary>
    /// These explicit implementations map the interface members onto Primary, Description7 and
    /// Alternate.
    /// </summary>
    string ILabelled.Label => Primary;

    string IDescribed.Description => Description7;

    string? IAlternated.Text => Alternate;

    [JsonPropertyName("")]
    public CodeKind Options
    {
        get => options;
        init => options = value;
    }

    [JsonPropertyName("")]
    public int Priority
    {
        get => priority;
        init => priority = value;
    }

    /// <summary>
    /// True when every value compared by Equals matches the parameterless-constructor instance.
    /// </summary>
    public override bool IsDefaultAttribute()
        => Equals(Default);

    /// <summary>
    /// Returns null for None, Name and Key (all zero) and for any value outside the enum; Symbol is
    /// wrapped as a one-character string.
    /// </summary>
    public string GetPart(PartKind part)
    {
        switch (part)
        {
            case PartKind.Primary:
                return Primary;
            case PartKind.Secondary:
                return Secondary;
            case PartKind.Alternate:
                return Alternate;
            case PartKind.Symbol:
                return new string(Symbol, 1);
            case PartKind.Suffix:
                return Suffix;
            case PartKind.Prefix:
                return Prefix;
            case PartKind.Footer:
                return Footer;
            case PartKind.Description:
                return Description7;
            default:
                return null;
        }
    }

    /// <summary>
    /// Name, None and Key share 0, Label aliases Primary and ToolTip aliases Description, so a
    /// switch over the enum cannot tell aliases apart.
    /// </summary>
    public enum PartKind
    {
        None = 0,
        Name = 0,
        Primary = 1,
        Secondary = 2,
        Suffix = 3,
        Symbol = 4,
        Alternate = 5,
        Prefix = 6,
        Footer = 7,
        Description = 8,
        Key = Name,
        Label = Primary,
        ToolTip = Description,
    }
}
