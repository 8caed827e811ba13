/// <summary>The reparse tag of a file-system entry (IO_REPARSE_TAG_*).</summary>
public enum ProjectFileInfo : uint
{
	None = 0,
	MountPoint = 0xA0000003,
	SymbolicLink = 0xA000000C,
	LinuxSymbolicLink = 0xA000001D,
}
