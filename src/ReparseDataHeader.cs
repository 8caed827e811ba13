using System.Runtime.InteropServices;

/// <summary>The head of a REPARSE_DATA_BUFFER for a mount point; the names lie in the path buffer after it.</summary>
[StructLayout(LayoutKind.Sequential)]
public struct ReparseDataHeader
{
	public ProjectFileInfo ReparseTag;
	public ushort ReparseDataLength;
	public ushort Reserved;
	public NameRange SubstituteName;
	public NameRange PrintName;

	/// <summary>Where the path buffer starts.</summary>
	public uint DataOffset => 16;

	[StructLayout(LayoutKind.Sequential)]
	public struct NameRange
	{
		public ushort Offset;
		public ushort Length;
	}
}
