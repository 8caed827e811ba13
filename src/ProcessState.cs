/*
 * Five distinct states, numbered implicitly from Idle at 0 to Exclusive at 4.
 */
#pragma warning disable 1591

#nullable disable


public enum ProcessState
{
    Idle,

    Running,

    Stopped,

    Shared,

    Exclusive,
}
