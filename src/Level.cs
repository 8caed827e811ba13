/// <summary>
/// Severity levels ordered by value, so comparisons such as level &gt;= Warning work.
/// </summary>
public enum Level : int {
    Trace = 0,
    Debug = 1,
    Info = 2,
    Warning = 3,
    Error = 4,
}
