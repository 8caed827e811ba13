/// <summary>Options for writing a value as text.</summary>
[System.Flags]
public enum Permissions
{
    Default = 0,
    Read = 1,
    NoPrepend = 2,
    StripTags = 4,
    Abbreviated = 8,
    Enclosed = 16,
}
