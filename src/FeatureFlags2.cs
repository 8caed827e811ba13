/// <summary>
/// Gives each member one bit of a 64-bit set, and attaches FormattedText metadata to sixteen bits
/// between 0 and 17 and to bits 32 to 36. The Mask members are bitwise-OR combinations of those
/// bits. None is zero, and All sets all 64 bits, including bits that no member names. Build or test
/// a set with bitwise operators on the underlying ulong.
/// </summary>
public enum FeatureFlags2 : ulong {
    None = 0ul,
    All = ulong.MaxValue,
    /// <summary>
    /// The Priority values on the sixteen low-bit members run from 1 to 16, each used once, and
    /// bits 32 to 36 continue with 33 to 37.
    /// </summary>
    [FormattedText("", "", 'R', default(CodeKind), Hint = "", Priority = 12)]
    Bit0 = 1ul,
    [FormattedText("", "", 'H', default(CodeKind), Hint = "", Priority = 6)]
    Bit1 = 2ul,
    [FormattedText("", "", 'S', default(CodeKind), Hint = "", Priority = 15)]
    Bit2 = 4ul,
    [FormattedText("", "", 'D', default(CodeKind), Hint = "", Priority = 4)]
    Bit4 = 16ul,
    [FormattedText("", "", 'A', default(CodeKind), Hint = "", Priority = 1)]
    Bit5 = 32ul,
    [FormattedText("", "", 'V', default(CodeKind), Hint = "", Priority = 3)]
    Bit6 = 64ul,
    [FormattedText("", "", 'N', default(CodeKind), Hint = "", Priority = 9)]
    Bit7 = 128ul,
    [FormattedText("", "", 'T', default(CodeKind), Hint = "", Priority = 16)]
    Bit8 = 256ul,
    [FormattedText("", "", 'Z', default(CodeKind), Hint = "", Priority = 14)]
    Bit9 = 512ul,
    [FormattedText("", "", 'P', default(CodeKind), Hint = "", Priority = 13)]
    Bit10 = 1024ul,
    /// <summary>
    /// The character 'C' also marks Bit32, so the character argument alone does not pick out one
    /// member.
    /// </summary>
    [FormattedText("", "", 'C', default(CodeKind), Hint = "", Priority = 2)]
    Bit11 = 2048ul,
    [FormattedText("", "", 'O', default(CodeKind), Hint = "", Priority = 11)]
    Bit12 = 4096ul,
    [FormattedText("", "", 'N', default(CodeKind), Hint = "", Priority = 7)]
    Bit13 = 8192ul,
    [FormattedText("", "", 'E', default(CodeKind), Hint = "", Priority = 5)]
    Bit14 = 16384ul,
    [FormattedText("", "", 'I', default(CodeKind), Hint = "", Priority = 8)]
    Bit15 = 32768ul,
    [FormattedText("", "", 'U', default(CodeKind), Hint = "", Priority = 10)]
    Bit17 = 131072ul,
    [FormattedText("", "", 'C', default(CodeKind), Hint = "", Priority = 33)]
    Bit32 = 4294967296ul,
    [FormattedText("", "", 'M', default(CodeKind), Hint = "", Priority = 34)]
    Bit33 = 8589934592ul,
    [FormattedText("", "", 'A', default(CodeKind), Hint = "", Priority = 35)]
    Bit34 = 17179869184ul,
    [FormattedText("", "", 'U', default(CodeKind), Hint = "", Priority = 36)]
    Bit35 = 34359738368ul,
    [FormattedText("", "", 'B', default(CodeKind), Hint = "", Priority = 37)]
    Bit36 = 68719476736ul,
    /// <summary>
    /// Bit37 to Bit39 carry no attribute, and no Mask member includes them.
    /// </summary>
    Bit37 = 137438953472ul,
    Bit38 = 274877906944ul,
    Bit39 = 549755813888ul,
    /// <summary>
    /// Mask1 is Bit32 through Bit36, which sums to 133143986176.
    /// </summary>
    Mask1 = 133143986176ul,
    /// <summary>
    /// Mask2 is Bit32 through Bit34.
    /// </summary>
    Mask2 = 30064771072ul,
    /// <summary>
    /// Mask3 is every attributed low bit: bits 0 to 2, 4 to 15 and 17, computed as 65535 minus 8
    /// plus 131072.
    /// </summary>
    Mask3 = 196599ul,
    /// <summary>
    /// 9127 is Bit0|Bit1|Bit2|Bit5|Bit7|Bit8|Bit9|Bit13. Mask5 drops Bit9, and Mask6 keeps only
    /// Bit0, Bit1, Bit7 and Bit8.
    /// </summary>
    Mask4 = 9127ul,
    Mask5 = 8615ul,
    Mask6 = 387ul,
    Bit40 = 1099511627776ul,
    Bit41 = 2199023255552ul,
    Bit42 = 4398046511104ul,
    /// <summary>
    /// Mask7 is Mask1|Mask3, and Mask8 to Mask10 are Mask2 ORed with Mask3, Mask4 and Mask6 in
    /// turn.
    /// </summary>
    Mask7 = 133144182775ul,
    Mask8 = 30064967671ul,
    Mask9 = 30064780199ul,
    Mask10 = 30064771459ul,
    /// <summary>
    /// Mask11 is Bit40|Bit41|Bit42.
    /// </summary>
    Mask11 = 7696581394432ul,
}
