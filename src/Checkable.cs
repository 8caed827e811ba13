/// <summary>A value that can be empty.</summary>
public interface Checkable
{
    bool IsEmpty { get; }
}
