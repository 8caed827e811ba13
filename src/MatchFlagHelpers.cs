/// <summary>Separator rules of a path style.</summary>
public static class MatchFlagHelpers
{
    /// <summary>Whether the style separates with a backslash; null when it takes either separator.</summary>
    public static bool? UsesBackslash(SearchMode style)
    {
        return style switch
        {
            SearchMode.Windows => true,
            SearchMode.Unix => false,
            SearchMode.Any => null,
            _ => PlatformInfo.Windows,
        };
    }

    /// <summary>Whether the style separates with a forward slash; null when it takes either separator.</summary>
    public static bool? UsesForwardSlash(SearchMode style)
    {
        return style switch
        {
            SearchMode.Windows => false,
            SearchMode.Unix => true,
            SearchMode.Any => null,
            _ => !PlatformInfo.Windows,
        };
    }

    /// <summary>The separator of the style, or the other one when <paramref name="alternate"/> is set.</summary>
    public static char SeparatorChar(SearchMode style, bool alternate)
    {
        bool backslash = UsesBackslash(style) ?? PlatformInfo.Windows;
        return backslash != alternate ? '\\' : '/';
    }

    public static string SeparatorString(SearchMode style, bool alternate)
    {
        return SeparatorChar(style, alternate).ToString();
    }
}
