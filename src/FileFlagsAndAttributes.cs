using System;

[Flags]
public enum FileFlagsAndAttributes : uint
{
	OpenReparsePoint = 0x00200000,
	BackupSemantics = 0x02000000,
}
