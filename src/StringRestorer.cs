/// <summary>
/// Brings back the hidden strings that attributes carry. Like <see cref="Decoder2"/>, it hands each one back as it is.
/// </summary>
public static class StringRestorer
{
    public static string Restore(string value) => value;
}
