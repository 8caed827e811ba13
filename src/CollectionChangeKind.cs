/// <summary>
/// What changed in a <see cref="TrackedCollection{T0}"/> (the kind of its <see cref="CollectionChangeEvent{T0}"/>).
/// </summary>
public enum CollectionChangeKind
{
    ItemAdded,
    PositionChanged,
}
