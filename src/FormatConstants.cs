/// <summary>The user's settings for copying a colour as text.</summary>
public static class FormatConstants
{
    public static string Separator { get; set; } = ", ";

    public static string Suffix { get; set; } = "";

    public static bool OptionsEnabled { get; set; }

    public static int DefaultDecimals { get; set; } = 2;
}
