/// <summary>
/// The number form of one colour channel in a <see cref="ColorFormat2"/>; the names that
/// <see cref="ColorFormat2.Format(float, CssLength?, IFormatProvider?)"/> has no case of its own for are
/// spellings of those it has.
/// </summary>
public enum Channel2
{
    None = 0,
    Float = None,
    Single = None,
    Byte = 1,
    TenBit = 2,
    Short = TenBit,
    UInt16 = 3,
    UShort = UInt16,
    Percentage = 4,
    Percent = Percentage,
    Ranged = 5,
    Degrees = Ranged,
}
