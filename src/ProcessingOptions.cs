/// <summary>
/// Options of a localized value entry (src/Localize.cs, src/ProductBase.cs).
/// </summary>
[Flags]
public enum ProcessingOptions
{
    Numeric = 1 << 0,
}
