/// <summary>Which comparison orders the select items (see <see cref="ComparerFactory"/>).</summary>
public enum SortFlags
{
    Pinned = 1,
    Value = 2,
    Name = 3,
    ByName = Name,
    Rank = 4,
    SortKey = 5,
    Custom = 6,
}
