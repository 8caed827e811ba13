using System.Text.Json.Serialization;
using ZLogger.Providers;

/// <summary>
/// Represents configuration options for file loggers that write the entries of each category to its own file.
/// </summary>
public class FileLoggerOptions : ZLoggerFileOptions
{
    /// <summary>
    /// Gets or sets the directory used when no other path is given for a category.
    /// </summary>
    public static FilePath DefaultFilePath = DirectoryEntry.CurrentPath;

    /// <summary>
    /// Gets or sets a value indicating whether existing log files are overwritten instead of appended to.
    /// </summary>
    [JsonPropertyName("")]
    public bool Truncate { get; set; }

    /// <summary>
    /// Gets or sets the function that selects the directory of the log files for a category.
    /// </summary>
    [JsonPropertyName("")]
    public Func<string, FilePath>? CategoryFilePathFactory { get; set; }
}

/// <summary>
/// Represents configuration options for a logger provider that writes log entries to plain text files using a rolling
/// category strategy.
/// </summary>
/// <remarks>
/// Use this class to specify settings that control file naming and when the log files roll over.
/// </remarks>
public sealed class RollingFileLoggerOptions : FileLoggerOptions
{
    public RollingFileLoggerOptions()
    {
        FileNameFactory = (category, extension, date, index) => RecordFactory.CreateRecord(Decoder2.Decode(""), category, extension, date, index, Decoder2.Decode(""));
    }

    /// <summary>
    /// Gets or sets the function that builds the file name from the category, the extension, the date and the index.
    /// </summary>
    [JsonPropertyName("")]
    public Func<string, string, DateTime, int, FilePath> FileNameFactory { get; set; }

    /// <summary>
    /// Gets or sets the interval after which the log files roll over.
    /// </summary>
    [JsonPropertyName("")]
    public ExpirationSpan RollingInterval { get; set; } = ExpirationSpan.Forever;

    /// <summary>
    /// Gets or sets the size at which the log files roll over.
    /// </summary>
    [JsonPropertyName("")]
    public ByteSize RollingSizeLimit { get; set; } = ByteSize.FromLong(52428800L);
}
