/// <summary>The Win32 errors about reparse points (4390-4395).</summary>
public enum ReparseError
{
	None = 0,
	NotAReparsePoint = 4390,
	AttributeConflict = 4391,
	InvalidReparseData = 4392,
	TagInvalid = 4393,
	TagMismatch = 4394,
	PointEncountered = 4395,
}
