using System.Text;

// The members of StringHelpers (src/StringHelpers.cs, not built yet) that the logging files use; copied from there.
public static partial class StringHelpers
{
    public static Boolean HasText(this String text) => !String.IsNullOrEmpty(text);

    public static Boolean EqualsWithComparison(this String first, String second, StringComparison comparison = StringComparison.Ordinal, Boolean emptyEqualsNull = true)
    {
        if (!emptyEqualsNull) return String.Equals(first, second, comparison);

        // With emptyEqualsNull, null and "" compare equal to each other but not to any non-empty
        // string.
        if (!String.IsNullOrEmpty(first)) return String.Equals(first, second, comparison);
        else return String.IsNullOrEmpty(second);
    }

    public static String FirstNonEmpty(this String text, String fallback) =>
          String.IsNullOrEmpty(text) ? fallback : text;

    public static Boolean StartsWithOrdinal(this String text, String value) => !String.IsNullOrEmpty(text) && !String.IsNullOrEmpty(value) && text.StartsWith(value, StringComparison.Ordinal);

    public static StringBuilder RemoveTail(this StringBuilder builder, Int32 count)
    {
        if (builder == null || builder.Length == 0 || count <= 0) return builder;

        if (builder.Length > count)
            builder.Length -= count;
        else
            builder.Clear();

        return builder;
    }
}
