/// <summary>A language.</summary>
public enum CodeKind : byte
{
	None = 0,
}
