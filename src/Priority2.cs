/// <summary>
/// The format of a log file. The upper- and lower-case names come from two versions of the settings.
/// </summary>
public enum Priority2
{
    PlainText = 0,
    Json = 1,
    json = Json,
    csv = 2,
    xml = 3,
    sqlite = 4,
    bin = 5,
}

/// <summary>
/// The kind of a stored file, named like its extension.
/// </summary>
public enum FileFormat
{
    log = 0,
    json = 1,
    csv = 2,
    xml = 3,
    sqlite = 4,
    bin = 5,
}
