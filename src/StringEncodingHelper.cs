using System.Text;

public static class StringEncodingHelper
{
    /// <summary>
    /// Returns <paramref name="encoding"/>, or a copy of it that writes no byte-order mark.
    /// </summary>
    public static Encoding GetEncodingWithoutPreamble(Encoding encoding)
    {
        if (encoding.GetPreamble().Length == 0)
            return encoding;
        return encoding switch
        {
            UTF8Encoding => new UTF8Encoding(false),
            UnicodeEncoding u => new UnicodeEncoding(u.CodePage == 1201, false),
            UTF32Encoding u => new UTF32Encoding(u.CodePage == 12001, false),
            _ => encoding
        };
    }

    /// <summary>Reads hexadecimal digit pairs as ASCII characters ("4142" is "AB").</summary>
    public static string DecodeAsciiString(string hex) => Encoding.ASCII.GetString(System.Convert.FromHexString(hex));
}
