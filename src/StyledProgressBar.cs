/*
 * StyledProgressBar shows a Normal, Error or Paused state by sending the style's number to its
 * window, but only when DarkModeSupport.SupportsProgressBarStates is true. It resends the state
 * when the handle is created, when the window style changes, and when ProgressStyle changes while
 * a handle exists. NonClientDragForm extends the glass frame into the client area by the
 * NonClientHitTester margins while desktop composition is on. It clears the whole form to
 * transparent black in OnPaint, and turns hits on the glass into caption hits so the window can be
 * dragged from there.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using System.Windows.Forms;

/// <summary>
/// 进度条
/// </summary>
/// <seealso cref="ProgressBar"/>
public sealed class StyledProgressBar : ProgressBar {
	public enum ProgressBarStyle {
		Normal = 1,
		Error = 2,
		Paused = 3,
	}
	private ProgressBarStyle progressStyle;
	[BrowsableAttribute(true), JsonPropertyName("")] public ProgressBarStyle ProgressStyle {
		get => progressStyle;
		set {
			// Unchanged values are skipped. Before a handle exists only the field is stored, and
			// OnHandleCreated sends it later.
			if (progressStyle != value) { 
				progressStyle = value;
				if (IsHandleCreated) {
					ApplyState();
				}
			}
		}
	}
	protected override void OnStyleChanged(EventArgs e) {
		base.OnStyleChanged(e);
		ApplyState();
	}
	protected override CreateParams CreateParams {
		get {
			var createParams = base.CreateParams;
			if (DarkModeSupport.SupportsProgressBarStates) {
				createParams.Style |= 16;//PBS_SMOOTHREVERSE=0x10
			}
			return createParams;
		}
	}
	protected override void OnHandleCreated(EventArgs e) {
		ApplyState();
		base.OnHandleCreated(e);
	}
	private void ApplyState() {
		if (DarkModeSupport.SupportsProgressBarStates) {
			// The enum's numbers 1, 2 and 3 are passed as wParam, so renumbering ProgressBarStyle
			// changes what is sent; Refresh then redraws the bar.
			ProgressBarNative.SendMessage(Handle, 1040, (int)progressStyle, 0);
			Refresh();
		}
	}
	public StyledProgressBar() {
		progressStyle = ProgressBarStyle.Normal;
	}
}
public class NonClientDragForm : Form {
	private GlassMargins hitTester = new();
	public virtual GlassMargins NonClientHitTester => hitTester;
	/// <summary>
	/// Does nothing in design mode or without composition; hitTester is passed by ref.
	/// </summary>
	public void UpdateDragRegion() {
		if (!DesignMode) {
			if (DesktopComposition.IsCompositionEnabled) {
				GlassFrame.ExtendFrameIntoClientArea(Handle, ref hitTester);
			}
		}
	}
	protected override void OnShown(EventArgs e) {
		if (!DesignMode) {
			UpdateDragRegion();
		}
		base.OnShown(e);
	}
	protected override void OnPaint(PaintEventArgs e) {
		if (!DesignMode && DesktopComposition.IsCompositionEnabled) {
			e.Graphics.ResetClip();
			// The clip is replaced by the full form so the clear covers everything, not just the
			// invalidated area; base.OnPaint is not called, so Paint handlers do not run.
			e.Graphics.SetClip(new Rectangle(0, 0, Width, Height), CombineMode.Replace);
			e.Graphics.Clear(Color.FromArgb(0, 0, 0, 0));
		}
	}
	protected override void OnResize(EventArgs e) {
		UpdateDragRegion();
		base.OnResize(e);
	}
	protected override void WndProc(ref Message m) {
		base.WndProc(ref m);
		// Default processing runs first. When message 0x84 returns 1 in the normal window state,
		// lParam is split into x (low word) and y (high word) and the point is converted to client
		// coordinates. A point on glass turns the result into a caption hit.
		if (m.Msg == 0x84) {
			if (m.Result.ToInt32() == 1) {
				if (DesktopComposition.IsCompositionEnabled) {
					if (WindowState == FormWindowState.Normal) {
						var lParam = m.LParam.ToInt32();
						ushort x = (ushort)MessageParamWords.LowWord((uint)lParam), y = (ushort)MessageParamWords.HighWord((uint)lParam);
						var point = PointToClient(new Point(x, y));
						if (NonClientHitTester.IsOnGlass(point, ClientSize)) {
							m.Result = (IntPtr)2;// HTCAPTION
						}
					}
				}
			}
		}
	}
}
