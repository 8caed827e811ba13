/// <summary>A language of the user interface.</summary>
public enum CodeKind : byte
{
    None = 0,
    English = 1,
}
