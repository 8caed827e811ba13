/// <summary>
/// Something that can hold the input focus.
/// </summary>
public interface IFocusTarget
{
    bool IsFocused { get; }
}
