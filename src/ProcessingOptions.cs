/// <summary>
/// Options of a localized value entry (src/ValueEntryBase.cs, src/ProductBase.cs).
/// </summary>
[Flags]
public enum ProcessingOptions
{
    Numeric = 1 << 0,
}
