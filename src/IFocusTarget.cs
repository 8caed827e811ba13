global using IFocusable = IFocusTarget;

/// <summary>Something that can tell whether it has the focus.</summary>
public interface IFocusTarget
{
    bool IsFocused { get; }
}
