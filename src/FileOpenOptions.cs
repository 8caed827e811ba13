/// <summary>
/// How a log file is opened: the arguments of <see cref="FileStreamOptions"/>.
/// </summary>
public readonly record struct FileOpenOptions(FileMode Mode, FileAccess Access, FileShare Share, int BufferSize, FileOptions Options, UnixFileMode? UnixCreateMode, ByteSize PreallocationSize)
{
    /// <summary>
    /// Opens the file at <paramref name="path"/>, creating its folder first.
    /// </summary>
    public FileStream Open(string path, FileShare share)
    {
        string? folder = Path.GetDirectoryName(Path.GetFullPath(path));
        if (!string.IsNullOrEmpty(folder))
            Directory.CreateDirectory(folder);
        var options = new FileStreamOptions
        {
            Mode = Mode,
            Access = Access,
            Share = share,
            BufferSize = BufferSize,
            Options = Options,
            PreallocationSize = PreallocationSize.Bytes,
        };
        if (UnixCreateMode.HasValue && !OperatingSystem.IsWindows())
            options.UnixCreateMode = UnixCreateMode;
        return new FileStream(path, options);
    }
}
