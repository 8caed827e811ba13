/// <summary>
/// Looks up the program's hidden strings. Like <see cref="Decoder2"/>, it hands each one back as it is.
/// </summary>
public static class Localizer
{
    public static string Get(string value) => value;

    public static string GetString(string value) => value;

    public static string bkj(string value) => value;
}
