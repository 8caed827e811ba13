/// <summary>
/// Bit values that can be combined; Quiet is 8 | 16 | 32, which is 56.
/// </summary>
public enum LayoutFlags
{
	None = 0,
	Recursive = 1,
	ClearReadOnly = 2,
	Force = 4,
	Silent = 8,
	MissingIsSuccess = 16,
	VerifyOnFailure = 32,
	Quiet = Silent | MissingIsSuccess | VerifyOnFailure,
	Pinned = 64,
	Hidden = 128,
	Locked = 256,
	Disabled = 512,
}
