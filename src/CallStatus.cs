using System;

/// <summary>
/// The outcome of a message dialog shown through the older application API (twin of DialogOutcome).
/// </summary>
public enum CallStatus
{
    None,
    Ok,
    Yes,
    No,
    Retry,
    Confirmed,
    Succeeded,
    Failed,
}

/// <summary>
/// How a message dialog of the older application API is shown (twin of BindingOptions).
/// </summary>
[Flags]
public enum CallFlags
{
    None = 0,
    Modal = 1 << 0,
    Topmost = 1 << 1,
}
