/// <summary>
/// Two directions; Ascending is zero, so it is the default value.
/// </summary>
public enum SortOrder
{
	Ascending = 0,
	Descending = 1
}
