/// <summary>The product edition a licence or build is for.</summary>
public enum Stage4 : byte
{
    None,
    Default,
    Base,
    Pro,
    Professional,
    Enterprise,
    Alternate,
}
