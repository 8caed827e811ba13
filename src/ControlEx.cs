/*
 * Three panels that differ only in how they paint. NoFlickerPanel turns on user painting, painting
 * wholly inside WM_PAINT and double buffering, and also marks itself opaque. BufferedPanel sets
 * the same styles except opacity. BackdropPanel builds on NoFlickerPanel and picks its fill from
 * two flags: UseCustomBackground, and ForceClear, which SetSolidBackground and
 * SetTransparentBackground set together with BackColor.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using System.Windows.Forms;

/// <summary>
/// 面板
/// </summary>
public class NoFlickerPanel : Panel {
	/// <summary>
	/// 面板
	/// </summary>
	public NoFlickerPanel() {
		SetStyle(ControlStyles.UserPaint, true);
		SetStyle(ControlStyles.AllPaintingInWmPaint, true);//抑制背景擦除消息
		SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
		// Opaque tells WinForms the control covers its whole area itself, so no background pass is
		// done and OnPaint has to fill the clip rectangle.
		SetStyle(ControlStyles.Opaque, true);
	}
}
/// <summary>
/// 空面板
/// </summary>
public sealed class BufferedPanel : Panel {
	/// <summary>
	/// 空面板
	/// </summary>
	public BufferedPanel() {
		SetStyle(ControlStyles.UserPaint, true);
		SetStyle(ControlStyles.AllPaintingInWmPaint, true);
		SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
	}
}
public sealed class BackdropPanel : NoFlickerPanel {
	private bool useCustomBackground;
	private bool forceClear;
	[JsonPropertyName("")] public bool UseCustomBackground {
		get => useCustomBackground;
		set => useCustomBackground = value;
	}
	protected override void OnPaint(PaintEventArgs e) {
		if (UseCustomBackground) {
			// For a translucent colour, TransparencyTile is tiled over the clip area first, so the
			// colour drawn next blends over that image.
			if (BackColor.A < 255) {
				using (var texture = new TextureBrush(ImageResources.TransparencyTile, WrapMode.Tile)) {
					e.Graphics.FillRectangle(texture, e.ClipRectangle);
				}
			}
			using var brush = new SolidBrush(BackColor);
			e.Graphics.FillRectangle(brush, e.ClipRectangle);
		}
		else {
			// Graphics.Clear writes the colour without blending. It is used for opaque colours, or
			// whenever ForceClear is set even if the colour is transparent; any other case falls
			// back to the base Panel painting.
			if (BackColor.A == 255 || ForceClear) {
				e.Graphics.Clear(BackColor);
			}
			else { base.OnPaint(e); }
		}
	}
	protected override void OnPaintBackground(PaintEventArgs e) {
		if (BackColor.A == 255 || ForceClear) {
			try {
				e.Graphics.Clear(BackColor);
			}
			catch { }
		}
		else { base.OnPaintBackground(e); }
	}
	[DefaultValue(false)]
	[JsonPropertyName("")] public bool ForceClear {
		get => forceClear;
		set => forceClear = value;
	}
	public void SetSolidBackground(Color color) {
		BackColor = color;
		ForceClear = false;
	}
	/// <summary>
	/// Pairs Color.Transparent with ForceClear, so painting clears to the transparent colour
	/// instead of using base painting; SetSolidBackground turns ForceClear off again.
	/// </summary>
	public void SetTransparentBackground() {
		BackColor = Color.Transparent;
		ForceClear = true;
	}
}
