/// <summary>
/// The program's localized strings. The strings are hidden: <see cref="Get"/> hands each key back as it is.
/// </summary>
public static class Localizer
{
    public static string Get(string key) => key;
}
