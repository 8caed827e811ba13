/// <summary>The release channel or scope of a component.</summary>
public enum Spacer : byte
{
    None = 0,
    Unknown = 1,
    Development = 2,
    Debug = 3,
    Sandbox = 4,
}
