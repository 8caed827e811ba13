using System.IO;

/// <summary>An error about a path of the file system.</summary>
public class ErrorInfo : IOException
{
	public enum ErrorCode
	{
		PathIsNull,
		NotADirectory,
		ReparsePoint,
	}

	public ErrorInfo(ErrorCode code, FilePath path, string message)
		: base(message)
	{
		Code = code;
		Path = path;
	}

	public ErrorCode Code { get; }

	public FilePath Path { get; }

	/// <summary>The Win32 error code, where there is one.</summary>
	public int Position { get; set; }
}
