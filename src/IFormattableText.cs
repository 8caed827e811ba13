using System;

public interface IFormattableText : IFormattable
{
    string IFormattable.ToString(string? format, IFormatProvider? formatProvider)
    {
        return FormatText(default, format, formatProvider);
    }

    string FormatText(Permissions permissions = default, string? format = default, IFormatProvider? formatProvider = default);
}
