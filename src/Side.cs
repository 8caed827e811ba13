/// <summary>Options of a component.</summary>
[System.Flags]
public enum Side : byte
{
    Primary = 1,
    Service = 2,
}
