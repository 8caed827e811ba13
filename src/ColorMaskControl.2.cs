using System.Drawing;

// The constructors of the list and tri-state panels of src/ColorMaskControl.cs (as EnumFlagsCheckPanel's).

public sealed partial class EnumListCheckPanel<T>
{
	public EnumListCheckPanel(ayo<T>? source, Image? icon = null, bool skipFirst = false, ReadOnlySpan<T> values = default) : base(source, icon, skipFirst, values) { }
}

public sealed partial class EnumTriStatePanel<T>
{
	public EnumTriStatePanel(ayo<T>? source, Image? icon = null, bool skipFirst = false, ReadOnlySpan<T> values = default) : base(source, icon, skipFirst, values) { }
}
