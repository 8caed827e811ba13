/// <summary>The scope of a ticket's extension, read as a hex digit.</summary>
public enum Modifiers : byte
{
}
