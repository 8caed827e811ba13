/// <summary>キー、ラベル、付帯情報を持つ項目の基底クラス。</summary>
public partial class ItemBase : IBaseNamed, IDescribedItem, IComparableItem, IVersioned, ISerializableItem, ILabeledItem
{
    protected ItemBase()
    {
        // The parameterless constructor sets only the key, from a localized lookup, and leaves
        // details and label null.
        _key = Localizer.Get("");
    }

    /// <summary>キー、付帯情報、ラベルを指定してインスタンスを生成します。</summary>
    public ItemBase(string key, ComponentId details, string label = null)
    {
        _key = key;
        _details = details;
        _label = label;
    }

    /// <summary>キーの文字列を返す。</summary>
    public virtual string Key { get => _key; }

    /// <summary>ラベルの文字列を返す。</summary>
    public virtual string Label { get => _label; }

    /// <summary>付帯情報を返す。</summary>
    public virtual ComponentId Details { get => _details; }

    /// <summary>
    /// Key and the text form of Details are joined through TextUtil.Join; when Details is null,
    /// null is passed in its place.
    /// </summary>
    public override string ToString() => TextUtil.Join(Key, Details?.ToString(), Localizer.Get(""), false);
}
