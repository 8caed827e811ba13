/// <summary>
/// Options of a dialog and of its validated fields (src/Line.cs).
/// </summary>
[Flags]
public enum BindingOptions
{
    Required = 1 << 0,
    SkipCache = 1 << 1,
}
