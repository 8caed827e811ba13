public enum Priority3 : byte
{
	Unknown = 0,
	Default = 0,
	File = 1,
	Directory = 2,
	Both = 3,
	Files = File,
	Directories = Directory,
	First = Directory,
	FilesAndLinksOnly = Files,
	DirectoriesAndLinksOnly = Directories,
	FilesDirectoriesAndLinks = Both
}
