using System;

// Finds the value of an option on a command line: "--name value", "--name=value" or "--name:value",
// under any of the given names; the quoted lookup also strips quotes around the value. Also finds switches.
public static class OptionMatcher
{
    public static bool TryGetQuotedOptionValue(string[] args, string name, out string value, string[] aliases) => TryGetValue(args, name, out value, aliases, true);

    public static bool TryGetOptionValue(string[] args, out string value, string[] names) => TryGetValue(args, null, out value, names, false);

    // True when the command line holds one of the switches (leading '-' or '/' aside).
    public static bool HasFlag(string[] args, bool caseSensitive, string[] names)
    {
        if (args == null || names == null)
        {
            return false;
        }
        var comparison = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
        foreach (var arg in args)
        {
            foreach (var name in names)
            {
                if (!string.IsNullOrEmpty(arg) && !string.IsNullOrEmpty(name) && string.Equals(arg.TrimStart('-', '/'), name.TrimStart('-', '/'), comparison))
                {
                    return true;
                }
            }
        }
        return false;
    }

    private static bool TryGetValue(string[] args, string name, out string value, string[] aliases, bool unquote)
    {
        value = null;
        if (args == null)
        {
            return false;
        }
        for (var i = 0; i < args.Length; i++)
        {
            var arg = args[i];
            if (string.IsNullOrEmpty(arg))
            {
                continue;
            }
            foreach (var option in aliases == null ? new[] { name } : name == null ? aliases : [name, .. aliases])
            {
                if (string.IsNullOrEmpty(option) || !arg.StartsWith(option, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                if (arg.Length == option.Length)
                {
                    if (i + 1 >= args.Length)
                    {
                        return false;
                    }
                    value = unquote ? Unquote(args[i + 1]) : args[i + 1];
                    return true;
                }
                if (arg[option.Length] == '=' || arg[option.Length] == ':')
                {
                    value = unquote ? Unquote(arg.Substring(option.Length + 1)) : arg.Substring(option.Length + 1);
                    return true;
                }
            }
        }
        return false;
    }

    private static string Unquote(string text) => text.Length >= 2 && (text[0] == '"' || text[0] == '\'') && text[^1] == text[0] ? text.Substring(1, text.Length - 2) : text;
}
