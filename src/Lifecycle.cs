/// <summary>How a native buffer may be accessed.</summary>
[Flags]
public enum Lifecycle
{
    ReadOnly = 1,
}
