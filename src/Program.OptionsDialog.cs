/*
 * ComponentId is an attribute that identifies a component by name, optional version range, suffix,
 * option flags and description, and it can be serialized through System.Text.Json property names.
 * The Name, Suffix and Description init accessors pass values through Normalizer.Normalize, while
 * Version and Options are stored as given. FormatName builds the text form, and both ToString and
 * Create supply default arguments.
 */
using System;
using System.Text.Json.Serialization;

/// <summary>名前、バージョン、接尾辞、オプション、説明から成るコンポーネント識別子の属性。</summary>
public sealed partial class ComponentId : Attribute, IKeyed<string>, IEquatableItem, IVersioned, ISerializableItem, IDocumented, IFormattable
{
    /// <summary>
    /// 名前を指定して、
    /// <see cref="ComponentId"/>
    /// のインスタンスを生成します。</summary>
    /// <param name="name">名前を指定します。</param>
    /// <param name="version">バージョンの範囲を指定します。</param>
    /// <param name="suffix">接尾辞を指定します。</param>
    /// <param name="options">オプションを指定します。</param>
    /// <param name="description">値の大まかな内容を簡潔に説明した文字列を指定します。</param>
    public ComponentId(string name, Bounded<int>? version = default, string suffix = null, ItemFlags options = default, string description = null)
    {
        // These assignments run through the init accessors, so the constructor's string arguments
        // are normalized as well.
        this.Name = name;
        this.Version = version;
        this.Suffix = suffix;
        this.Options = options;
        this.Description = description;
    }

    [JsonPropertyName("")]
    /// <summary>名前を指定します。</summary>
    public string Name { get { return _name; } init { _name = Normalizer.Normalize(value); } }

    [JsonPropertyName("")]
    /// <summary>バージョンの範囲を指定します。</summary>
    public Bounded<int>? Version { get { return _version; } init { _version = value; } }

    [JsonPropertyName("")]
    /// <summary>接尾辞を指定します。</summary>
    public string Suffix { get { return _suffix; } init { _suffix = Normalizer.Normalize(value); } }

    [JsonPropertyName("")]
    /// <summary>オプションを指定します。</summary>
    public ItemFlags Options { get { return _options; } init { _options = value; } }

    [JsonPropertyName("")]
    /// <summary>値の大まかな内容を簡潔に説明した文字列を指定します。</summary>
    public string Description { get { return _description; } init { _description = Normalizer.Normalize(value); } }

    /// <summary>書式フラグに従って識別子の文字列を返します。</summary>
    public string FormatName(FormatFlags flags = default, string format = null, IFormatProvider provider = null)
    {
        // With no Version, head is just Name; with a Version, the range is formatted with "-" as
        // its separator and appended after a space.
        string head = string.Concat(Name, Version.HasValue ? string.Concat(" ", Version.Value.Format(null, null, "-", null, true)) : "");
        // With the NameOnly flag, the suffix and options are replaced by empty strings, leaving
        // head followed by "."; each remaining part has a localized fallback through
        // TextUtil.OrDefault.
        return string.Concat(
            TextUtil.OrDefault(head, Localizer.Get("")),
            EnumUtil.HasFlag<FormatFlags>(flags, FormatFlags.NameOnly) ? "" : TextUtil.OrDefault(Suffix, Localizer.Get("")),
            ".",
            EnumUtil.HasFlag<FormatFlags>(flags, FormatFlags.NameOnly) ? "" : TextUtil.OrDefault(Options.ToString(), Localizer.Get("")));
    }

    public override string ToString()
    {
        return FormatName(default, null, null);
    }

    /// <summary>名前だけを指定して識別子を生成します。</summary>
    public static ComponentId Create(string name)
    {
        // Create leaves the version null, the suffix and description null, and the options at
        // their default.
        return new ComponentId(name, default(Bounded<int>?), null, default(ItemFlags), null);
    }
}
