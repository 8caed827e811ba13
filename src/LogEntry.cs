/// <summary>
/// The values a log file name is formatted from (see <see cref="RecordFactory"/>).
/// </summary>
public sealed record LogEntry(string Level, string Message, DateTime Time, int Id, string Name);
