/*
 * Three editors built on EnumCheckPanelBase, each storing the choice in its own shape.
 * EnumListCheckPanel keeps a List<T> of checked entries, and EnumFlagsCheckPanel keeps one flags
 * value combined bit by bit. EnumTriStatePanel keeps a Dictionary<T, bool>, where a missing key
 * shows as indeterminate. Assigning the stored value calls RefreshCheckStates to redraw the boxes,
 * and user clicks come back through UpdateValue to change that same stored object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using System.Windows.Forms;

public sealed partial class EnumListCheckPanel<T> : EnumCheckPanelBase<T>, IValueEditor<List<T>?>, IValueHolder<List<T>?>, IValueSource<List<T>?> where T : struct, Enum {
	private List<T>? values;
	public EnumListCheckPanel() : this(null, null, false, (T[]?)null) { }
	protected override void ConfigureCheckBox(CheckBox checkBox) {
		checkBox.ThreeState = false;
	}
	[JsonPropertyName("")] public List<T>? Values {
		get => values;
		set {
			values = value;
			// The list is kept by reference, so later clicks add to and remove from the caller's
			// own list.
			RefreshCheckStates();
		}
	}
	protected override void ApplyCheckState(CheckBox checkBox, T value) {
		// A box is checked if the value appears anywhere in the list; duplicate entries count
		// once.
		checkBox.Checked = Values!.IndexOf(value) > -1;
	}
	protected override void UpdateValue(CheckBox checkBox, T value) {
		var contained = Values!.IndexOf(value) > -1;
		// Adds only when the value is missing and removes only when it is present, so repeated
		// events do not grow the list; List.Remove drops only the first match.
		if (checkBox.Checked && !contained) {
			Values.Add(value);
		}
		if (!checkBox.Checked && contained) {
			Values.Remove(value);
		}
	}
}
public sealed class EnumFlagsCheckPanel<T> : EnumCheckPanelBase<T>, IValueEditor<T>, IValueHolder<T>, IValueSource<T> where T : struct, Enum {
	private T currentValue;
	public EnumFlagsCheckPanel() : this(null, null, false, default) { }
	public EnumFlagsCheckPanel(EnumEntrySource<T>? source, Image? icon = null, bool skipFirst = false, ReadOnlySpan<T> values = default) : base(source, icon, skipFirst, values) { }
	protected override void ConfigureCheckBox(CheckBox checkBox) {
		checkBox.ThreeState = false;
	}
	[JsonPropertyName("")] public T Value {
		get => currentValue;
		set {
			currentValue = value;
			RefreshCheckStates();
		}
	}
	private ulong ValueBits => EnumUtil.ToBits<T>(currentValue);
	protected override void ApplyCheckState(CheckBox checkBox, T value) {
		var flag = EnumUtil.ToBits<T>(value);
		var current = ValueBits;
		// For a nonzero flag the box is checked when all of its bits are set. With current 0b0110,
		// flag 0b0100 gives 0b0100 == flag, so it is checked; flag 0b1000 gives 0, so it is not.
		// For a zero flag the test becomes (current & 0) == current, so a zero entry is checked
		// only when no bits are set.
		checkBox.Checked = flag == 0 ? (current & flag) == current : (current & flag) == flag;
	}
	protected override void UpdateValue(CheckBox checkBox, T value) {
		var flag = EnumUtil.ToBits<T>(value);
		var current = ValueBits;
		// Bits are first added. If the box is unchecked, the value is recomputed from the original
		// bits with the flag cleared, so the union stands only for a checked box.
		currentValue = EnumUtil.FromBits<T>(current | flag);
		if (!checkBox.Checked) {
			currentValue = EnumUtil.FromBits<T>(current & ~flag);
		}
		var previous = suppressValueChanged;
		suppressValueChanged = true;
		// Every box is refreshed because one flag change can alter boxes that share bits, such as
		// a combined entry. Events are suppressed here because the base handler raises
		// ValueChanged itself after UpdateValue returns.
		RefreshCheckStates();
		suppressValueChanged = previous;
	}
}
public sealed partial class EnumTriStatePanel<T> : EnumCheckPanelBase<T>, IValueEditor<Dictionary<T, bool>?>, IValueHolder<Dictionary<T, bool>?>, IValueSource<Dictionary<T, bool>?> where T : struct, Enum {
	private Dictionary<T, bool>? states;
	public EnumTriStatePanel() : this(null, null, false, (T[]?)null) { }
	protected override void ConfigureCheckBox(CheckBox checkBox) {
		checkBox.ThreeState = true;
	}
	protected override void PrepareItem(EnumEntry<T> item) {
		// Adds each entry as false only when a dictionary already exists; Dictionary.Add throws if
		// that key is already present.
		States?.Add(item.Value, false);
	}
	[JsonPropertyName("")] public Dictionary<T, bool>? States {
		get => states;
		set {
			states = value;
			RefreshCheckStates();
		}
	}
	protected override void ApplyCheckState(CheckBox checkBox, T value) {
		// A null dictionary or a missing key both give null, which is shown as indeterminate.
		var state = States?.TryGetValue(value, out var found) == true ? found : (bool?)null;
		if (state.HasValue) {
			checkBox.Checked = state.Value;
			if (state.Value) {
				checkBox.CheckState = CheckState.Checked;
			}
			else {
				checkBox.CheckState = CheckState.Unchecked;
			}
		}
		else {
			checkBox.CheckState = CheckState.Indeterminate;
		}
	}
	protected override void UpdateValue(CheckBox checkBox, T value) {
		// Creates an empty dictionary on the first user change if none was assigned.
		states ??= [];
		// An indeterminate box removes the key, so the entry has no stored state; otherwise the
		// stored bool is true only for a checked box.
		if (checkBox.CheckState == CheckState.Indeterminate) {
			States?.Remove(value);
		}
		else {
			States![value] = checkBox.Checked;
		}
	}
}
