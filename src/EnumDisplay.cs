using System.Reflection;

// Its twin stands in FileHelper.cs, which waits for FilePath and the file entries; once FileHelper.cs is built, keep one of the two.
public static class EnumDisplay
{
    public static FormattedTextAttribute GetEnumDescriptor<T0>(T0 value, string fallback = null) where T0 : struct, Enum =>
        EnumHelpers.EnumInfo<T0>.AttributeMap<FormattedTextAttribute>.AttributeByValue[value] ?? new(fallback ?? value.ToString(), "", "", '\u200B', "", "", "", default(CodeKind));

    public static string GetDisplayName<T0>(T0 value, string fallback = null) where T0 : struct, Enum
    {
        var attribute = EnumHelpers.EnumInfo<T0>.AttributeMap<FormattedTextAttribute>.AttributeByValue[value];
        return attribute is null ? fallback ?? value.ToString() : attribute.Primary;
    }

    public static string GetShortName<T0>(T0 value, string fallback = null) where T0 : struct, Enum
    {
        var attribute = EnumHelpers.EnumInfo<T0>.AttributeMap<FormattedTextAttribute>.AttributeByValue[value];
        return attribute is null ? fallback ?? value.ToString() : attribute.Secondary;
    }

    public static string GetGroupName<T0>(T0 value, string fallback = null) where T0 : struct, Enum
    {
        var attribute = EnumHelpers.EnumInfo<T0>.AttributeMap<TextAttribute>.AttributeByValue[value];
        return attribute is null ? fallback ?? value.ToString() : attribute.PlainText;
    }
}
