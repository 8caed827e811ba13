/// <summary>What a step of the licence pipeline found.</summary>
public enum MessageKind
{
    None,
    Unknown,
    Empty,
    Open,
    Refresh,
    Accepted,
    Resolved,
    Fallback,
    Invalid,
    Expired,
    PeriodExpired,
    LocationMismatch,
    ScopeMismatch,
}

/// <summary>Why a stored licence reference did not parse.</summary>
public enum LocationError
{
    None,
    WrongLocation,
    WrongScope,
    Expired,
}

/// <summary>How an expiry is counted: days from a start, or a date.</summary>
public enum ExpiryKind
{
    None,
    Days,
    Date,
}

[System.Flags]
public enum RequestFlags
{
    None = 0,
    Cached = 1,
    Apply = 2,
}

public enum ReferenceKind
{
    Information,
    Consult,
}

