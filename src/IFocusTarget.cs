/// <summary>
/// Something that can hold the input focus.
/// </summary>
public interface IFocusTarget
{
    bool IsFocused { get; }
}

/// <summary>
/// Marks a toggle (the base of <see cref="IToggleable2"/>); no member of it is called.
/// </summary>
public interface IBaseToggle
{
}

/// <summary>
/// Marks a provider of <typeparamref name="T"/>; no member of it is called.
/// </summary>
public interface IProvider<T>
{
}
