using System;

// Finds the value of an option on a command line: "--name value", "--name=value" or "--name:value",
// under any of the given names; the value may be quoted.
public static class OptionMatcher
{
    public static bool TryGetQuotedOptionValue(string[] args, string name, out string value, string[] aliases)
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
            foreach (var option in aliases == null ? new[] { name } : [name, .. aliases])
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
                    value = Unquote(args[i + 1]);
                    return true;
                }
                if (arg[option.Length] == '=' || arg[option.Length] == ':')
                {
                    value = Unquote(arg.Substring(option.Length + 1));
                    return true;
                }
            }
        }
        return false;
    }

    private static string Unquote(string text) => text.Length >= 2 && (text[0] == '"' || text[0] == '\'') && text[^1] == text[0] ? text.Substring(1, text.Length - 2) : text;
}
