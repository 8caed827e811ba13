/// <summary>The program's shared services.</summary>
public static class Services
{
    /// <summary>The user's settings for copying a colour as text (the main window's Settings tab).</summary>
    public static FormatSettings FormatConstants { get; } = new();
}
