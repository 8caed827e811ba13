/// <summary>The path style: which separators a path uses. The value indexes <c>FilePath.TrimCharSets</c>.</summary>
public enum SearchMode
{
    Default = 0,
    Windows = 1,
    Unix = 2,
    Any = 3,
    All = 3,
}
