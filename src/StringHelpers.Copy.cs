// A copy of the members of src/StringHelpers.cs the controls use, until that file is built; drop it then.
public static partial class StringHelpers
{
    public static Boolean IsNullOrEmptyText(this String text) => String.IsNullOrEmpty(text);

    public static Boolean HasText(this String text) => !String.IsNullOrEmpty(text);

    public static Boolean ContainsAny(this String text, StringComparison comparison, ReadOnlySpan<String> values)
    {
        if (String.IsNullOrEmpty(text) || values.IsEmpty) return false;
        foreach (var value in values)
            if (!String.IsNullOrEmpty(value) && text.IndexOf(value, comparison) > -1) return true;

        return false;
    }
}
