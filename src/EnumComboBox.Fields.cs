using System.Windows.Forms;

// The fields of EnumComboBox<T> (src/EnumComboBox.cs).

public abstract partial class EnumComboBox<T>
{
	/// <summary>
	/// Which values the lists of all combos of T offer (set at start-up from the edition's feature table); a value it
	/// refuses is not taken and the combo goes back to the value before.
	/// </summary>
	public static Func<T, bool>? valueFilter;

	/// <summary>What is requested (the upgrade notice) when a refused value is picked.</summary>
	public static ValueEntryBase? loggedEvent;

	private FormattedTextAttribute.PartKind refreshMode;
	private T selectedValue;
	private readonly T defaultValue;
	private string? nullText;
	private readonly T[]? allowedValues;
	private string? capturedText;
	private T[]? enumValues;
	private EnumItemCollector<T>? valueMapper;
	private bool autoRefresh;
	private bool isUpdating;
	private T pendingValue;
	private EventHandler<EventArgs>? valueChangedHandlers;

	/// <summary>The control state (<see cref="IControlState.UiControlState"/>) of the combo.</summary>
	private ref LoadState loadState => ref ((IControlState)this).UiControlState;

	/// <summary>The tag the item texts are formatted with (see <see cref="ComboBoxHelper.BindEnumComboBox"/>).</summary>
	public string? NullText
	{
		get => nullText;
		set
		{
			if (nullText != value)
			{
				nullText = value;
				Refresh();
			}
		}
	}

	private void InitializeControl() => DropDownStyle = ComboBoxStyle.DropDownList;
}
