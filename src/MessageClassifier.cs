/// <summary>Sorts what resolving the licence found.</summary>
public static class MessageClassifier
{
    /// <summary>Whether a licence was there but no longer holds (it expired, or belongs to another version or product), so it is renewed rather than bought anew.</summary>
    public static bool IsRestore(ConnectionState kind)
        => kind is ConnectionState.Expired or ConnectionState.PeriodExpired or ConnectionState.LocationMismatch or ConnectionState.ScopeMismatch;
}
