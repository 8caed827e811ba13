/// <summary>A language.</summary>
public enum CodeKind : byte
{
    None = 0,
    English = 1,
}
