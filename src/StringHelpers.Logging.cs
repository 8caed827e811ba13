using System.Text;

// The members of StringHelpers (src/StringHelpers.cs, not built yet) that the logging files use; copied from there.
public static partial class StringHelpers
{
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
