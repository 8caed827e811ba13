/// <summary>Options for setting a property value.</summary>
[System.Flags]
public enum ChangeFlags
{
    None = 0,
    Force = 1,
    Silent = 1 << 1,
    IgnoreSuspension = 1 << 2,
    SkipValidation = 1 << 3,
    AllowInvalid = 1 << 4,
    AcceptInvalid = 1 << 5,
    IgnoreInvalid = 1 << 6,
    SkipErrors = 1 << 7,
    Untracked = 1 << 8,
    Immediate = 1 << 9,
    SkipHistory = 1 << 10,
    CompareEquality = 1 << 11,
    NotifyAlways = 1 << 12,
    SkipEqualityCheck = 1 << 13,
    NotifyWhileWriting = 1 << 14,
    Broadcast = 1 << 15,
    NoStream = 1 << 16,
    BypassInternalProcess = 1 << 17,
    IgnoreNotification = 1 << 18,
    Explicit = 1 << 19,
    NeedBroadCasting = 1 << 20,
}
