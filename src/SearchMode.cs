/// <summary>The separator style a path is read or written in (the first four values index <c>FilePath.TrimCharSets</c>).</summary>
public enum SearchMode
{
	Default = 0,
	Windows = 1,
	Unix = 2,
	Any = 3,
	All = 4,
	Auto = 5,
	MacOS = 6,
	NoTilde = 7,
}
