/// <summary>
/// Each single-bit member carries a display character through FormattedText. Both is Plus | Star,
/// which is 3, and All sets all five bits, which is 31. The remaining names are aliases.
/// </summary>
public enum SegmentKind
{
	[FormattedText("", "", ' ', default(CodeKind))]
	None = 0,
	[FormattedText("", "", '+', default(CodeKind))]
	Plus = 1,
	[FormattedText("", "", '*', default(CodeKind))]
	Star = 2,
	[FormattedText("", "", '-', default(CodeKind))]
	Minus = 4,
	[FormattedText("", "", '~', default(CodeKind))]
	Tilde = 8,
	[FormattedText("", "", '!', default(CodeKind))]
	Bang = 16,
	Both = 3,
	All = 31,
	New = Plus,
	Added = Plus,
	Improved = Star,
	Breaking = Star,
	Fixed = Minus,
	Changed = Tilde,
	Removed = Bang
}
