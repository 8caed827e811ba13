/// <summary>キーとラベルに接尾辞を持つ項目。</summary>
public partial class LabeledItem : ItemBase
{
    protected LabeledItem()
    {
    }

    /// <summary>
    /// キーを指定して、
    /// <see cref="LabeledItem"/>
    /// のインスタンスを生成します。</summary>
    /// <param name="key">キーを
    /// <see cref="string"/>
    /// で指定します。</param>
    /// <param name="label">ラベルを
    /// <see cref="string"/>
    /// で指定します。</param>
    /// <param name="suffix">接尾辞を
    /// <see cref="string"/>
    /// で指定します。</param>
    /// <param name="details">付帯情報を
    /// <see cref="ComponentId"/>
    /// で指定します。</param>
    public LabeledItem(string key, string label, string suffix = null, ComponentId details = null)
        : base(key, details, label) => _suffix = suffix;

    /// <summary>接尾辞の文字列を返す。</summary>
    public virtual string Suffix { get => _suffix; }

    /// <summary>キーの文字列を返す。</summary>
    public sealed override string ToString() => Key?.ToString() ?? "";
}
