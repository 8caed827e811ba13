/// <summary>The state of a subscription; a new session (0) is in none of them until its subscription is checked.</summary>
public enum ConnectionState
{
    Active = 1,
    Grace = 2,
    Faulted = 3,
}
