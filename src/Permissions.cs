/// <summary>Options for formatting a value as text (the name is the code's own).</summary>
[System.Flags]
public enum Permissions
{
    Default = 0,
    Read = 1,
}
