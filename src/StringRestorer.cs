/// <summary>
/// Takes the strings of the marker attributes (<see cref="TitledRecord"/>, <see cref="LabelledItem"/>, ...). Like
/// <see cref="Decoder2"/> it hands each one back as it is: the hidden strings stay hidden.
/// </summary>
public static class StringRestorer
{
    public static string? Restore(string? value) => value;
}
