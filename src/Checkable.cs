/// <summary>
/// A value that can be empty (read by <c>CoreHelpers.ChooseIfEmpty</c>).
/// </summary>
public interface Checkable
{
    bool IsEmpty { get; }
}
