public enum LayoutFlags
{
	None = 0,
	Left = 1,
	Right = 2,
	Top = 4,
	Bottom = 8,
	Center = 16,
	Wide = 32,
	Stretch = 48,
	Pinned = 64,
	Hidden = 128,
	Locked = 256,
	Disabled = 512,
	Recursive = 1024,
	Quiet = 2048,
	Silent = 4096,
	Force = 8192
}
