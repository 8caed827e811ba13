/// <summary>The number kind of a <see cref="ColorFormat"/> (not the WinForms Orientation).</summary>
public enum Orientation
{
    ByteDecimal,
    ShortDecimal,
    UShortDecimal,
    ByteHex,
    UShortHex,
    FloatDecimal,
    Percent,
    Degrees,
    Custom,
}
