/// <summary>
/// Reads options straight from the raw command line, before the parser has bound them.
/// </summary>
public static class OptionMatcher
{
    static readonly char[] ValueSeparators = [':', '='];

    /// <summary>
    /// Whether one of <paramref name="names"/> is given as a flag. A value after ':' or '=' ("--quiet:false") decides;
    /// when it can't be read as a boolean the flag is taken as given.
    /// </summary>
    public static bool HasFlag(string[] commandLine, bool ignoreCase, string[] names)
    {
        if (!TryFind(commandLine, ignoreCase, names, out int index, out string? inlineValue))
            return false;
        return inlineValue == null || !bool.TryParse(inlineValue, out bool value) || value;
    }

    /// <summary>
    /// Gets the value of the first of <paramref name="names"/> on the command line: "--name value", "--name=value" or
    /// "--name:value".
    /// </summary>
    public static bool TryGetOptionValue(string[] commandLine, out string value, string[] names)
    {
        value = null;
        if (!TryFind(commandLine, false, names, out int index, out string? inlineValue))
            return false;
        if (inlineValue != null)
        {
            value = inlineValue;
            return true;
        }
        if (index + 1 >= commandLine.Length)
            return false;
        value = commandLine[index + 1];
        return true;
    }

    /// <summary>
    /// Like <see cref="TryGetOptionValue"/>, with the characters of <paramref name="quotes"/> (a double quote when empty)
    /// trimmed from both ends of the value.
    /// </summary>
    public static bool TryGetQuotedOptionValue(string[] commandLine, string quotes, out string value, string[] names)
    {
        if (!TryGetOptionValue(commandLine, out value, names))
            return false;
        value = value.Trim(string.IsNullOrEmpty(quotes) ? ['"'] : quotes.ToCharArray());
        return true;
    }

    static bool TryFind(string[] commandLine, bool ignoreCase, string[] names, out int index, out string? inlineValue)
    {
        var comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
        inlineValue = null;
        if (commandLine != null && names != null)
        {
            for (index = 0; index < commandLine.Length; index++)
            {
                string arg = commandLine[index];
                if (string.IsNullOrEmpty(arg))
                    continue;
                foreach (string name in names)
                {
                    if (string.IsNullOrEmpty(name) || !arg.StartsWith(name, comparison))
                        continue;
                    if (arg.Length == name.Length)
                        return true;
                    if (Array.IndexOf(ValueSeparators, arg[name.Length]) >= 0)
                    {
                        inlineValue = arg.Substring(name.Length + 1);
                        return true;
                    }
                }
            }
        }
        index = -1;
        return false;
    }
}
