/// <summary>The state of a subscription.</summary>
public enum ConnectionState
{
    Active,
    Grace,
    Faulted,
}
