/// <summary>The state of a subscription: what resolving the licence found (a resolver's result). None until resolved.</summary>
public enum ConnectionState
{
    None,
    Active,
    Grace,
    Faulted,
    Fallback,
    Empty,
    Invalid,
    Expired,
    PeriodExpired,
    LocationMismatch,
    ScopeMismatch,
}
