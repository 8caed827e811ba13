public enum Priority3 : byte
{
	Low = 0,
	Default = 0,
	Normal = 1,
	High = 2,
	Critical = 3,
	Unknown = 0,
	File = 1,
	Directory = 2,
	Files = 1,
	Directories = 2,
	Both = 3
}
