/// <summary>
/// Holds multiplier values for byte sizes, stored as ulong byte counts. The attributed members come
/// in pairs, each name with an Alt twin of the same value. The pairs cover 1, the powers of 1000,
/// the powers of 1024, and each of those powers divided by 8, up to the 10^18 and 2^60 steps. The
/// unattributed names from Byte onward repeat the byte, decimal and binary values under two
/// spellings each. Because many names share one value, Enum.ToString or GetName on such a value
/// returns one of them without saying which, while Enum.Parse accepts every name.
/// </summary>
public enum SizeUnit : ulong {
    /// <summary>
    /// Only the value-1 pair passes 'B' as the character argument, and every other attributed pair
    /// passes the zero-width space U+200B.
    /// </summary>
    [FormattedText("", "", 'B', default(CodeKind))]
    Value1 = 1ul,
    [FormattedText("", "", 'B', default(CodeKind))]
    Value1Alt = 1ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value1000 = 1000ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value1000Alt = 1000ul,
    /// <summary>
    /// 125 is 1000 / 8, and each 125-prefixed step is the matching decimal step divided by 8, for
    /// example 125000 = 1000000 / 8.
    /// </summary>
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value125 = 125ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value125Alt = 125ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value1024 = 1024ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value1024Alt = 1024ul,
    /// <summary>
    /// 128 is 1024 / 8, so the binary eighth steps run 2^7, 2^17, 2^27, 2^37, 2^47 and 2^57.
    /// </summary>
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value128 = 128ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value128Alt = 128ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value1000000 = 1000000ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value1000000Alt = 1000000ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value125000 = 125000ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value125000Alt = 125000ul,
    /// <summary>
    /// 1048576 is 1024 × 1024, the second binary step.
    /// </summary>
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value1048576 = 1048576ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value1048576Alt = 1048576ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value131072 = 131072ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value131072Alt = 131072ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value1e9 = 1000000000ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value1e9Alt = 1000000000ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value125e6 = 125000000ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value125e6Alt = 125000000ul,
    /// <summary>
    /// Value2p30 is 1024^3, which is 1073741824.
    /// </summary>
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value2p30 = 1073741824ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value2p30Alt = 1073741824ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value134217728 = 134217728ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value134217728Alt = 134217728ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value1e12 = 1000000000000ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value1e12Alt = 1000000000000ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value125e9 = 125000000000ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value125e9Alt = 125000000000ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value2p40 = 1099511627776ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value2p40Alt = 1099511627776ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value2p37 = 137438953472ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value2p37Alt = 137438953472ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value1e15 = 1000000000000000ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value1e15Alt = 1000000000000000ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value125e12 = 125000000000000ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value125e12Alt = 125000000000000ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value2p50 = 1125899906842624ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value2p50Alt = 1125899906842624ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value2p47 = 140737488355328ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value2p47Alt = 140737488355328ul,
    /// <summary>
    /// 10^18 is the largest decimal step, because 10^21 would exceed the ulong maximum of about 1.8
    /// × 10^19.
    /// </summary>
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value1e18 = 1000000000000000000ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value1e18Alt = 1000000000000000000ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value125e15 = 125000000000000000ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value125e15Alt = 125000000000000000ul,
    /// <summary>
    /// 2^60, which is 1024^6, is the largest binary step, because 2^70 would not fit in 64 bits.
    /// </summary>
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value2p60 = 1152921504606846976ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value2p60Alt = 1152921504606846976ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value2p57 = 144115188075855872ul,
    [FormattedText("", "", '\u200B', default(CodeKind))]
    Value2p57Alt = 144115188075855872ul,
    /// <summary>
    /// Byte through ExbiByte carry no attribute and add no new values, since each one equals an
    /// attributed member, as Kibibyte equals Value1024.
    /// </summary>
    Byte = 1ul,
    Kilobyte = 1000ul,
    /// <summary>
    /// KiloByte differs from Kilobyte only in casing. Enum.Parse with ignoreCase matches either
    /// name, and both give 1000.
    /// </summary>
    KiloByte = 1000ul,
    Kibibyte = 1024ul,
    KibiByte = 1024ul,
    Megabyte = 1000000ul,
    MegaByte = 1000000ul,
    Mebibyte = 1048576ul,
    MebiByte = 1048576ul,
    Gigabyte = 1000000000ul,
    GigaByte = 1000000000ul,
    Gibibyte = 1073741824ul,
    GibiByte = 1073741824ul,
    Terabyte = 1000000000000ul,
    TeraByte = 1000000000000ul,
    Tebibyte = 1099511627776ul,
    TebiByte = 1099511627776ul,
    Petabyte = 1000000000000000ul,
    PetaByte = 1000000000000000ul,
    Pebibyte = 1125899906842624ul,
    PebiByte = 1125899906842624ul,
    Exabyte = 1000000000000000000ul,
    ExaByte = 1000000000000000000ul,
    /// <summary>
    /// Exbibyte and ExbiByte equal 1152921504606846976, which is 2^60 and matches Value2p60.
    /// </summary>
    Exbibyte = 1152921504606846976ul,
    ExbiByte = 1152921504606846976ul,
}
