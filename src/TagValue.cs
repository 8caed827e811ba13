/// <summary>
/// Value type holding a text, an optional PathStyle weight and optional prefix, suffix and
/// separator strings. Through IRecordSource it presents its text as a FilePath record. Instances
/// are built by the constructor, init setters or the FromText and FromTuple factories. Equality and
/// hashing cover all five fields, while ToString returns only Text.
/// </summary>
public struct TagValue : IPathRoot, IRecordSource<FilePath, EntryKey>, IIndexed<string>, System.IEquatable<TagValue> {
    private readonly string text;
    private readonly System.Nullable<PathStyle> weight;
    private readonly string prefix;
    private readonly string suffix;
    private readonly string separator;
    /// <summary>
    /// Each argument is assigned through its init accessor. The optional parameters default to a
    /// null weight and null strings.
    /// </summary>
    public TagValue(string text, System.Nullable<PathStyle> weight = default, string prefix = null, string suffix = null, string separator = null) {
        Text = text;
        Weight = weight;
        Prefix = prefix;
        Suffix = suffix;
        Separator = separator;
    }
    [System.Text.Json.Serialization.JsonPropertyNameAttribute("")]
    public string Text {
        get {
            return text;
        }
        init {
            text = value;
        }
    }
    /// <summary>
    /// A new FilePath is built from Text through FilePath.FromString on every read. Nothing is
    /// cached.
    /// </summary>
    FilePath IRecordSource<FilePath, EntryKey>.Record {
        get {return FilePath.FromString(Text);}
    }
    [System.Text.Json.Serialization.JsonPropertyNameAttribute("")]
    public System.Nullable<PathStyle> Weight {
        get {
            return weight;
        }
        init {
            weight = value;
        }
    }
    /// <summary>
    /// Prefix, Suffix and Separator have only init accessors. Their values are readable only
    /// indirectly, through equality and hashing.
    /// </summary>
    public string Prefix {
        init {
            prefix = value;
        }
    }
    public string Suffix {
        init {
            suffix = value;
        }
    }
    public string Separator {
        init {
            separator = value;
        }
    }
    public override string ToString() {
        return Text;
    }
    /// <summary>
    /// Leaves Weight null, so the result equals new TagValue(text).
    /// </summary>
    public static TagValue FromText(string text) {
        return new TagValue(text, default(System.Nullable<PathStyle>), null, null, null);
    }
    /// <summary>
    /// Wraps Item2, so Weight always has a value. The tuple's string becomes Text.
    /// </summary>
    public static TagValue FromTuple(System.ValueTuple<string, PathStyle> tuple) {
        return new TagValue(tuple.Item1, new System.Nullable<PathStyle>(tuple.Item2), null, null, null);
    }
    public static bool NotEqual(TagValue left, TagValue right) {
        return !AreEqual(left, right);
    }
    public static bool AreEqual(TagValue left, TagValue right) {
        return left.Equals(right);
    }
    /// <summary>
    /// Combines all five fields with the same multiply-and-add scheme in field order. A null string
    /// field contributes 0 through the default comparer.
    /// </summary>
    public override int GetHashCode() {
        return (((System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(text) * -1521134295 + System.Collections.Generic.EqualityComparer<System.Nullable<PathStyle>>.Default.GetHashCode(weight)) * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(prefix)) * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(suffix)) * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(separator);
    }
    public override bool Equals(object obj) {
        return obj is TagValue && Equals((TagValue)obj);
    }
    /// <summary>
    /// String fields are compared with EqualityComparer&lt;string&gt;.Default, which is ordinal and
    /// case-sensitive. This differs from Template, which compares with
    /// FilePath.DefaultStringComparison.
    /// </summary>
    public bool Equals(TagValue other) {
        return System.Collections.Generic.EqualityComparer<string>.Default.Equals(text, other.text) && System.Collections.Generic.EqualityComparer<System.Nullable<PathStyle>>.Default.Equals(weight, other.weight) && System.Collections.Generic.EqualityComparer<string>.Default.Equals(prefix, other.prefix) && System.Collections.Generic.EqualityComparer<string>.Default.Equals(suffix, other.suffix) && System.Collections.Generic.EqualityComparer<string>.Default.Equals(separator, other.separator);
    }
}
