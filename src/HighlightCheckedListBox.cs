/*
 * CheckedListBox that paints selected items in its own colours: a fixed RGB back colour with black
 * text by default, and a light grey back colour while disabled. OnDrawItem rebuilds the draw
 * arguments for selected items and hands them to the base drawing.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Text.Json.Serialization;

public class HighlightCheckedListBox : CheckedListBox {
	private Color selectedBackColor;
	private Color selectedForeColor;
	/// <summary>
	/// 控件选中项的背景颜色
	/// </summary>
	[JsonPropertyName("")] public Color SelectedBackColor {
		get => selectedBackColor;
		set => selectedBackColor = value;
	}
	/// <summary>
	/// 控件选中项的文字颜色
	/// </summary>
	[JsonPropertyName("")] public Color SelectedForeColor {
		get => selectedForeColor;
		set => selectedForeColor = value;
	}
	protected override void OnDrawItem(DrawItemEventArgs e) {
		if ((e.State & DrawItemState.Selected) == DrawItemState.Selected) {
			// XOR clears the Selected bit, which is known to be set here, so the base draws with
			// the colours passed in instead of the system highlight. The new arguments are
			// disposed after drawing.
			using (var args = new DrawItemEventArgs(e.Graphics, e.Font, e.Bounds, e.Index, e.State ^ DrawItemState.Selected, SelectedForeColor, Enabled ? SelectedBackColor : Color.LightGray)) {
				base.OnDrawItem(args);
			}
		}
		else {
			base.OnDrawItem(e);
		}
	}
	public HighlightCheckedListBox() {
		selectedBackColor = Color.FromArgb(170, 230, 252);
		selectedForeColor = Color.Black;
	}
}
