/// <summary>
/// Restores the attribute texts the code hides. Like <see cref="Decoder2"/>, it hands each text back as it is.
/// </summary>
public static class StringRestorer
{
    public static string Restore(string value) => value;
}
