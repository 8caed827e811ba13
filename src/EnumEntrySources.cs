using System.Collections.Generic;
using System.Linq;

// The entry sources of the enum check panels (src/EnumCheckPanelBase.cs, src/EnumCheckPanels.cs).

/// <summary>Where an enum check panel takes its entries (one check box each) from.</summary>
public abstract class EnumEntrySource<T> where T : struct, Enum
{
    public abstract IEnumerable<EnumEntry<T>> Entries { get; }
}

/// <summary>The default source: every field of the enum.</summary>
public sealed class EnumFieldSource<T> : EnumEntrySource<T> where T : struct, Enum
{
    public static readonly EnumFieldSource<T> Instance = new();

    public override IEnumerable<EnumEntry<T>> Entries => EnumEntry<T>.Enumerate();
}

/// <summary>The entries of a source, only those of the given values when there are any.</summary>
public sealed class FilteredEnumEntries<T> where T : struct, Enum
{
    private readonly EnumEntrySource<T> source;
    private readonly T[] values;

    public FilteredEnumEntries(EnumEntrySource<T> source, T[] values)
    {
        this.source = source;
        this.values = values;
    }

    public IEnumerable<EnumEntry<T>> GetEntries() =>
        values.Length == 0 ? source.Entries : source.Entries.Where(entry => Array.IndexOf(values, entry.Value) >= 0);
}
