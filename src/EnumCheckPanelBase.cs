/*
 * Base for panels that show one check box per enum entry and keep the boxes in step with a value
 * held by a subclass. The constructor gets filtered entries from the given source, or from
 * EnumFieldSource<T>.Instance when none is given. It builds the boxes inside a white scrolling
 * panel framed by a one-pixel border and tags each box with its entry index. When the user toggles
 * a box, its handler calls UpdateValue and then raises ValueChanged. RefreshCheckStates goes the
 * other way: it pushes the value into every box through ApplyCheckState, with a flag set so those
 * changes are not sent back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using System.Windows.Forms;

public abstract class EnumCheckPanelBase<T> : ContainerControl where T : struct, Enum {
	private List<CheckBox> checkBoxes;
	private Panel borderPanel;
	private Panel? itemPanel;
	/// <summary>
	/// Filled once in the constructor; entries[i], checkBoxes[i] and the Tag i of that box always
	/// refer to the same entry, which both handlers and RefreshCheckStates rely on.
	/// </summary>
	private EnumEntry<T>[] entries = null!;
	/// <summary>
	/// True only while RefreshCheckStates writes the boxes, so the CheckStateChanged handlers
	/// ignore changes made by code.
	/// </summary>
	private bool refreshing;
	/// <summary>
	/// Subclasses set this to refresh without raising ValueChanged; the flags panel saves and
	/// restores it around its own refresh.
	/// </summary>
	protected bool suppressValueChanged;
	protected virtual void ConfigureCheckBox(CheckBox checkBox) {
		checkBox.ThreeState = false;
	}
	protected virtual void PrepareItem(EnumEntry<T> item) { }
	protected abstract void ApplyCheckState(CheckBox checkBox, T value);
	protected abstract void UpdateValue(CheckBox checkBox, T value);
	protected EnumCheckPanelBase(EnumEntrySource<T>? source, Image? icon, bool skipFirst, ReadOnlySpan<T> values) {
		checkBoxes = new List<CheckBox>();
		borderPanel = new Panel();
		if (DesignMode) {
			return;
		}
		ItemPanel = new Panel();
		SuspendLayout();
		Width = 400;
		var collection = new FilteredEnumEntries<T>(source ?? EnumFieldSource<T>.Instance, values.ToArray());
		entries = collection.GetEntries().ToArray();

		Controls.Add(borderPanel);
		borderPanel.Dock = DockStyle.Fill;
		borderPanel.Padding = new Padding(1);
		borderPanel.BackColor = SystemColors.ActiveBorder;
		borderPanel.Controls.Add(ItemPanel);
		ItemPanel.Dock = DockStyle.Fill;
		ItemPanel.BackColor = Color.White;
		ItemPanel.AutoScroll = true;
		var maxw = 0;
		for (var i = 0; i < entries.Length; i++) {
			EnumEntry<T> entry = entries[i];
			_ = entry.Value;
			PrepareItem(entry);
			var label = entry.DisplayName;
			var tipText = entry.Description;
			// Every box starts indeterminate. Tag holds the index into entries, not the row shown
			// on screen, so lookups stay right when the first entry is skipped.
			var checkBox = new CheckBox { CheckState = CheckState.Indeterminate, Text = label, Tag = i };
			checkBoxes.Add(checkBox);
			// With skipFirst the first entry still gets a box in checkBoxes, keeping the indices
			// aligned. That box gets no handler and no styling, and it is never added to
			// ItemPanel.
			if (!(i == 0 && skipFirst)) {
				ConfigureCheckBox(checkBox);
				ControlRedrawHelper.ApplyTextAndImage(checkBox, tipText, icon);
				checkBox.CheckStateChanged += (sender, args) => {
					if (refreshing) { return; }
					if (sender is not CheckBox box) { return; }
					var value = entries[(int)box.Tag].Value;
					UpdateValue(box, value);
					if (!suppressValueChanged) {
						ValueChanged?.Invoke(this, EventArgs.Empty);
					}
				};
				ItemPanel.Controls.Add(checkBox);
				// AutoSize is on only long enough to read the text's natural width for maxw. It is
				// then turned off so the fixed 20-pixel height and the shared width set later take
				// effect.
				checkBox.AutoSize = true;
				checkBox.AutoCheck = true;
				checkBox.BackColor = Color.Transparent;
				var width = checkBox.Width;
				if (maxw < width) { maxw = width; }
				checkBox.AutoSize = false;
				checkBox.Left = 7;
				checkBox.Height = 20;
				checkBox.AutoEllipsis = true;
				// Rows sit 21 pixels apart below a 7-pixel margin, and skipFirst shifts the index
				// by one. For example, with skipFirst, entry 2 is placed at 7 + 1 * 21 = 28.
				checkBox.Top = 7 + (skipFirst ? i - 1 : i) * 21;
			}
		}
		for (var j = 0; j < checkBoxes.Count; j++) {
			// Every box gets the widest natural width, capped at the panel width minus 10;
			// AutoEllipsis trims any text that no longer fits.
			checkBoxes[j].Width = Math.Min(maxw, ItemPanel.Width - 10);
		}
		ResumeLayout();
	}
	private Panel ItemPanel {
		// Both accessors lock the instance. The setter moves the MouseEnter handler from the old
		// panel to the new one, so hovering always focuses the current panel.
		[MethodImpl(MethodImplOptions.Synchronized)]
		get => itemPanel!;
		[MethodImpl(MethodImplOptions.Synchronized)]
		set {
			if (itemPanel != null) {
				itemPanel.MouseEnter -= FocusItemPanel;
			}
			itemPanel = value;
			if (itemPanel != null) {
				itemPanel.MouseEnter += FocusItemPanel;
			}
		}
	}
	/// <summary>
	/// Does the same work as the handler attached to each box in the constructor: ignored while
	/// refreshing, it looks up the entry by Tag, then calls UpdateValue and then ValueChanged.
	/// </summary>
	public void HandleCheckChanged(object sender, EventArgs e) {
		if (refreshing) { return; }
		if (sender is not CheckBox box) { return; }
		var value = entries[(int)box.Tag].Value;
		UpdateValue(box, value);
		if (!suppressValueChanged) {
			ValueChanged?.Invoke(this, EventArgs.Empty);
		}
	}
	[JsonPropertyName("")] public Color PanelBackColor {
		get => borderPanel.BackColor;
		set => borderPanel.BackColor = value;
	}
	/// <summary>
	/// Also passes the hidden first box its entry's value. ValueChanged is raised once, after all
	/// boxes are written, unless suppressValueChanged is set.
	/// </summary>
	protected void RefreshCheckStates() {
		refreshing = true;
		for (var i = 0; i < checkBoxes.Count; i++) {
			ApplyCheckState(checkBoxes[i], entries[i].Value);
		}
		refreshing = false;
		if (!suppressValueChanged) {
			ValueChanged?.Invoke(this, EventArgs.Empty);
		}
	}
	private void FocusItemPanel(object? sender, EventArgs? e) {
		ItemPanel.Focus();
	}
	public event EventHandler<EventArgs>? ValueChanged;
}
