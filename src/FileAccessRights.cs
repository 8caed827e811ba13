using System;

[Flags]
public enum FileAccessRights : uint
{
	GenericRead = 0x80000000,
}
