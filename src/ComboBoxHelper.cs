using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PartKind = FormattedTextAttribute.PartKind;

public static class ComboBoxHelper
{
	/// <summary>
	/// Fills the <paramref name="comboBox"/> with the values of the specified <typeparamref name="T"/>.
	/// </summary>
	/// <typeparam name="T">The specified <see langword="enum"/>.</typeparam>
	/// <param name="comboBox">The <see cref="ComboBox"/> to fill.</param>
	/// <param name="selectedValue">The value to select.</param>
	/// <param name="casing">The part of the value used as the item text.</param>
	/// <param name="filteredValues">The filtered values to remove.</param>
	/// <param name="textCapture">Whether the item texts are captured by a <see cref="TextCapturingComboBox"/>.</param>
	/// <param name="skipMask">The values to skip.</param>
	/// <param name="nameFormat">The format to use when formatting <see cref="Enum"/> values.</param>
	/// <param name="tag">The tag passed to the name formatter.</param>
	/// <returns>The collector that filled the items.</returns>
	public static EnumItemCollector<T> BindEnumComboBox<T>(ComboBox comboBox, T selectedValue = default, PartKind casing = PartKind.Key, ReadOnlySpan<T> filteredValues = default, PartKind textCapture = PartKind.Key | PartKind.Suffix, T[]? skipMask = null, Func<EnumField<T>, FormattedTextAttribute, string>? nameFormat = null, string? tag = null)
		where T : struct, Enum
	{
		EnumSource<T> dataSourceValues;
		if (filteredValues.IsEmpty && ArrayHelpers.IsNullOrEmptyArray(skipMask) && nameFormat == null && StringHelpers.IsNullOrEmptyText(tag))
		{
			dataSourceValues = casing switch
			{
				PartKind.Key => EnumSource<T>.KeyedSource,
				PartKind.Prefix => EnumSource<T>.PrefixedSource,
				PartKind.Suffix => EnumSource<T>.SuffixedSource,
				_ => new EnumSource<T>(new KeyedItemFactory<T>(casing, PartKind.Key | PartKind.Suffix, null), Array.Empty<T>()),
			};
		}
		else
		{
			KeyedItemFactory<T> nameFormatter = new KeyedItemFactory<T>(casing, PartKind.Key | PartKind.Suffix, tag);
			nameFormatter.NameResolver = nameFormat;
			dataSourceValues = new EnumSource<T>(nameFormatter, skipMask);
			dataSourceValues.Excluded = filteredValues.ToArray();
		}
		EnumItemCollector<T> collector = new EnumItemCollector<T>(dataSourceValues);
		collector.Selector = null;
		TextCapturingComboBox? capturingComboBox = comboBox as TextCapturingComboBox;
		List<TypedSelectItem<T>>? capturedItems = capturingComboBox == null ? null : new List<TypedSelectItem<T>>();
		bool handleCreated = comboBox.IsHandleCreated;
		if (handleCreated)
		{
			comboBox.BeginUpdate();
		}
		collector.Populate(comboBox.Items, capturedItems);
		if (handleCreated)
		{
			comboBox.EndUpdate();
		}
		if (capturingComboBox != null && textCapture != 0)
		{
			capturingComboBox.ListItems = capturedItems!.Select(item => item.Text).ToArray();
		}
		comboBox.SelectedIndex = MathHelper.AtLeast(collector.IndexOfItem(selectedValue, -1), 0);
		return collector;
	}

	public static void ShowToolTip(IWin32Window owner, string message, Point location, int duration)
	{
		SharedToolTip.Show(message, owner, location, duration);
	}

	public static void HideToolTip(IWin32Window owner)
	{
		SharedToolTip.Hide(owner);
	}

	/// <summary>
	/// The tooltip shared by <see cref="ShowToolTip"/> and <see cref="HideToolTip"/>.
	/// </summary>
	public static ToolTip SharedToolTip = new ToolTip();
}
