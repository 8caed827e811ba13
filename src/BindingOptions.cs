/// <summary>
/// Options of a dialog and of its validated fields.
/// </summary>
[Flags]
public enum BindingOptions
{
    Required = 1 << 0,
    SkipCache = 1 << 1,
    AllowMinimize = 1 << 2,
    HeightAndWidthToContent = 1 << 3,
    CenterScreen = 1 << 4,
}
