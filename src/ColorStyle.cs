// Colour theme of the app and its tooltips; 0 means the default theme.
public enum ColorStyle
{
    Light = 1,
}
