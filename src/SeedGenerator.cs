// ReSharper disable UnusedType.Global

/// <summary>
/// Provides a time-based seed for random number generators.
/// </summary>
public static class SeedGenerator
{
    /// <summary>
    /// Gets the seed as an <see langword="int" />
    /// </summary>
    public static int TimeSeed {
        get {
            // Shift binds tighter than XOR, so only the millisecond is shifted by the day;
            // dividing by the month shrinks the range.
            return ( Environment.TickCount ^ DateTime.UtcNow.Millisecond << DateTime.UtcNow.Day ) / DateTime.UtcNow.Month;
        }
    }
}
