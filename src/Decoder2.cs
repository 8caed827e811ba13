/// <summary>
/// The program's hidden strings. They stay hidden: <see cref="Decode"/> hands each one back as it is.
/// </summary>
public static class Decoder2
{
    public static string Decode(string value) => value;
}
