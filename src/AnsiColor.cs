// ANSI escape sequences for the console log's colours.
public static class AnsiColor
{
    public const string Red = "\u001b[31m";
    public const string Yellow = "\u001b[33m";
    public const string Magenta = "\u001b[35m";
    public const string White = "\u001b[97m";
    public const string DarkGray = "\u001b[90m";
}
