// Colour theme of the app and its tooltips; 0 means the default theme.
public enum ColorStyle
{
    Light = 1,
    Dark = 2,
    OfficeBlue = 3,
    OfficeSilver = 4,
    Office2016Black = 5,
    Office2016DarkGray = 6,
}
