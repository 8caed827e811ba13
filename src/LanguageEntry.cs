/// <summary>
/// Exposes a TitledRecord's Title as the language name and its Subtitle as the alias.
/// </summary>
public class LanguageEntry(TitledRecord record)
{
    private TitledRecord _record = record;

    public string Name => _record.Title;

    public string Alias => _record.Subtitle;

    public override string ToString() => _record.ToString();
}
