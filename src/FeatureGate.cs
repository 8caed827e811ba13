/// <summary>Whether the controls' optional custom drawing is on (the check is set at start-up).</summary>
public static class FeatureGate
{
    public static Func<bool>? AvailabilityCheck;

    public static bool IsAvailable => AvailabilityCheck?.Invoke() ?? false;
}
