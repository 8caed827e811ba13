using System.Drawing;

// The constructors of the list and tri-state panels of src/EnumCheckPanels.cs (as EnumFlagsCheckPanel's).

public sealed partial class EnumListCheckPanel<T> where T : struct, Enum
{
	public EnumListCheckPanel(EnumEntrySource<T>? source, Image? icon = null, bool skipFirst = false, ReadOnlySpan<T> values = default) : base(source, icon, skipFirst, values) { }
}

public sealed partial class EnumTriStatePanel<T> where T : struct, Enum
{
	public EnumTriStatePanel(EnumEntrySource<T>? source, Image? icon = null, bool skipFirst = false, ReadOnlySpan<T> values = default) : base(source, icon, skipFirst, values) { }
}
