using System.Globalization;

/// <summary>Converts a product category to and from its 16-bit number.</summary>
public static class UShortConverter
{
    public static int ToInt(ResultCode3 value) => (ushort)value;

    public static ResultCode3 FromInt32(int value) => (ResultCode3)checked((ushort)value);

    public static ResultCode3 ParseUShortSpan(ReadOnlySpan<char> text, IFormatProvider provider = null, int radix = 10) =>
        (ResultCode3)Convert.ToUInt16(text.Trim().ToString(), radix);

    public static string UShortToString(ResultCode3 value) => ((ushort)value).ToString(CultureInfo.InvariantCulture);

    /// <summary>The build's product name and version.</summary>
    public static string FormatYlbText(BuildInfo catalog) => string.Concat(catalog.PackageName, " ", AppLogger.Current?.AssemblyVersion?.ToString(2));

    /// <summary>The label of the highest edition the catalogue offers.</summary>
    public static string FormatYlgText(BuildInfo catalog) => catalog.ResultsByKey[catalog.MaxKey].Label;
}
