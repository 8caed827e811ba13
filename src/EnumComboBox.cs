/*
 * Shows the values of an enum type in a combo box and keeps a typed selection in sync with the
 * selected index through a value mapper rebuilt on each refresh. Refresh reloads the items from
 * GetEnumValues, which derived classes override. Index changes pass through an optional value
 * filter: a rejected value reverts the selection, otherwise the cached value is updated and
 * ValueChanged fires unless the update or active flag is set.
 */
using System;
using System.Text.Json.Serialization;
using System.Threading;
using System.Windows.Forms;

public abstract partial class EnumComboBox<T> : TextCapturingComboBox, IBindable<T>, IBounded<T>, IValueHolder<T> where T : struct, Enum
{
	/// <summary>
	/// The active flag keeps ValueChanged from firing during the forced initial fill, and Loaded is
	/// added only afterwards, so the filter branch in OnSelectedIndexChanged is skipped until
	/// construction ends.
	/// </summary>
	protected EnumComboBox(T defaultValue = default, string nullText = null, T[] allowedValues = null)
	{
		refreshMode = FormattedTextAttribute.PartKind.Label;
		selectedValue = this.defaultValue = defaultValue;
		this.nullText = nullText;
		this.allowedValues = allowedValues;
		RefPair2<LoadState> state = ControlStateHelper.SetActiveFlag(this, null);
		try
		{
			InitializeControl();
			Refresh(true);
		}
		finally
		{
			state.Restore();
		}
		loadState |= LoadState.Loaded;
	}

	/// <summary>
	/// Skipped when IsProcessPathMatch holds, or when the call is neither forced nor
	/// auto-refreshing. The first enum value becomes the selection, and with null or no values
	/// defaultValue is used. A null allowedValues array gives an empty span.
	/// </summary>
	public void Refresh(bool force = false)
	{
		if (ComparerFactory.IsProcessPathMatch || (!force && !AutoRefresh))
		{
			return;
		}
		enumValues = GetEnumValues();
		RefPair2<LoadState> state = ControlStateHelper.SetActiveFlag(this, null);
		try
		{
			ComboBoxUpdateScope scope = ScopeFactory.CreateComboRedrawScope(this, true, true);
			try
			{
				base.Items.Clear();
				capturedText = null;
				selectedValue = enumValues != null && enumValues.Length != 0 ? enumValues[0] : defaultValue;
				valueMapper = ComboBoxHelper.BindEnumComboBox(this, selectedValue, refreshMode, allowedValues.AsSpan(), FormattedTextAttribute.PartKind.ToolTip, enumValues, null, nullText);
			}
			finally
			{
				scope.Dispose();
			}
		}
		finally
		{
			state.Restore();
		}
	}

	/// <summary>
	/// Returning null, as this does, makes Refresh fall back to defaultValue.
	/// </summary>
	protected virtual T[] GetEnumValues()
	{
		return null;
	}

	[JsonPropertyName("")]
	public bool AutoRefresh
	{
		get
		{
			return autoRefresh;
		}
		set
		{
			if (autoRefresh != value)
			{
				autoRefresh = value;
				// Turning auto-refresh on reloads at once, while turning it off keeps the current
				// items.
				if (value)
				{
					Refresh();
				}
			}
		}
	}

	protected override void OnDropDown(EventArgs e)
	{
		base.DropDownHeight = 200;
		base.OnDropDown(e);
	}

	/// <summary>
	/// Hands back the current cached value as the one to restore; with no filter, every value is
	/// accepted.
	/// </summary>
	private bool TryAcceptValue(T value, out T previous)
	{
		previous = selectedValue;
		return valueFilter?.Invoke(value) ?? true;
	}

	protected override void OnSelectedIndexChanged(EventArgs e)
	{
		if (ControlStateHelper.HasStateFlags(this, LoadState.Loaded) && !isUpdating && !TryAcceptValue(SelectedValue, out pendingValue))
		{
			// Rejected: setting SelectedIndex back re-enters this method with isUpdating set, so
			// the else branch updates the cached value without raising ValueChanged. A value
			// missing from the mapper gives index -1, which clears the selection.
			isUpdating = true;
			if (!ControlStateHelper.IsActiveFlagSet(this) && loggedEvent != null)
			{
				TaskRunner.Request(loggedEvent, Priority4.Normal, default(CardData));
			}
			base.SelectedIndex = valueMapper.GetIndex(pendingValue, -1);
			isUpdating = false;
		}
		else
		{
			base.OnSelectedIndexChanged(e);
			int selectedIndex = base.SelectedIndex;
			if (selectedIndex >= 0 && valueMapper != null && base.Items.Count > 0)
			{
				selectedValue = valueMapper.GetValue(selectedIndex, default(T));
			}
			if (!ControlStateHelper.IsActiveFlagSet(this) && !isUpdating)
			{
				valueChangedHandlers?.Invoke(this, EventArgs.Empty);
			}
		}
	}

	public FormattedTextAttribute.PartKind RefreshMode
	{
		set
		{
			if (refreshMode != value)
			{
				refreshMode = value;
				Refresh();
			}
		}
	}

	[JsonPropertyName("")]
	public new T SelectedValue
	{
		get
		{
			// While a revert is in progress, the cached value is returned instead of mapping the
			// index that is being changed.
			if (isUpdating)
			{
				return selectedValue;
			}
			if (valueMapper != null && base.SelectedIndex >= 0)
			{
				return valueMapper.GetValue(base.SelectedIndex, default(T));
			}
			return selectedValue;
		}
		set
		{
			// Ignored until items are loaded; a value the mapper lacks selects index -1 but is
			// still cached.
			if (valueMapper != null && base.Items.Count > 0)
			{
				base.SelectedIndex = valueMapper.GetIndex(value, -1);
				selectedValue = value;
			}
		}
	}

	public event EventHandler<EventArgs> ValueChanged
	{
		add
		{
			EventHandler<EventArgs> eventHandler = valueChangedHandlers;
			EventHandler<EventArgs> eventHandler2;
			// Lock-free update: the combine is retried until no other thread has swapped the
			// delegate in between.
			do
			{
				eventHandler2 = eventHandler;
				EventHandler<EventArgs> value2 = (EventHandler<EventArgs>)Delegate.Combine(eventHandler2, value);
				eventHandler = Interlocked.CompareExchange(ref valueChangedHandlers, value2, eventHandler2);
			}
			while (eventHandler != eventHandler2);
		}
		remove
		{
			EventHandler<EventArgs> eventHandler = valueChangedHandlers;
			EventHandler<EventArgs> eventHandler2;
			do
			{
				eventHandler2 = eventHandler;
				EventHandler<EventArgs> value2 = (EventHandler<EventArgs>)Delegate.Remove(eventHandler2, value);
				eventHandler = Interlocked.CompareExchange(ref valueChangedHandlers, value2, eventHandler2);
			}
			while (eventHandler != eventHandler2);
		}
	}
}
