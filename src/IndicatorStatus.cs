/// <summary>What a <see cref="StatusIndicator"/> shows (0: nothing).</summary>
public enum IndicatorStatus
{
    enabled = 1,
    working,
    waiting,
    disabled,
    complete,
    warn,
    error,
}
