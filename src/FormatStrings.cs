public static class FormatStrings
{
    /// <summary>The fixed-point format string with the given number of decimals.</summary>
    public static string ForDecimals(int decimals) => "F" + decimals;
}
