/// <summary>
/// Exposes a LabelledItem's LongName as the region code and its Description as the alias code.
/// </summary>
public class RegionEntry(LabelledItem item)
{
    private readonly LabelledItem _item = item;

    public string Code => _item.LongName;

    public string AliasCode => _item.Description;

    public override string ToString() => _item.ToString();
}
