using System;

/// <summary>The outcome of a call or a prompt (the older twin of <see cref="DialogOutcome"/>, with its numbers).</summary>
public enum CallStatus
{
    None = 0,
    Ok = 1,
    Retry = 4,
    Yes = 6,
    No = 7,
    Confirmed = 11,
    Succeeded = 12,
    Failed = 13,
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
