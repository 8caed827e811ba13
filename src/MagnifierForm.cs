/*
 * A tool window that magnifies the screen around the mouse cursor, samples the colour under it,
 * and shows a harmony colour derived from that sample. A timer, arrow-key nudges and the picker
 * drag all call RefreshSample, which samples the colour, pushes it into the two colour editors and
 * repaints the zoomed and unzoomed previews. The editors, the direction editor and the preset
 * combo stay in sync through event handlers. Guard flags (handleEditorChanges, the
 * ControlStateHelper active flag and the suppress fields) stop one handler's programmatic writes
 * from re-entering the others.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Numerics;
using System.Windows.Forms;

public partial class MagnifierForm : PositionTrackingForm
{
    /// <summary>
    /// Lazily created single instance; GetOrCreateForm receives the static field by ref along with
    /// a factory for the first call.
    /// </summary>
    public static MagnifierForm Instance => ApplicationHost.GetOrCreateForm<MagnifierForm>(ref MagnifierForm.instance, () => new MagnifierForm());

    private static bool HasWindowProperty(nint handle, int value) => WindowNative.FindProperty(handle, Decoder2.Decode(""), null) >= 0;

    private bool IsDirectionTabSelected => object.ReferenceEquals(this.tabControl.SelectedTab, this.directionTabPage);

    private bool IsMagnifierTabSelected => object.ReferenceEquals(this.tabControl.SelectedTab, this.magnifierTabPage);

    private void OnAboutClick(object sender, EventArgs e)
    {
        LinkLauncher.OpenRequest(ApplicationBase.Current.ActiveLocale, NotificationKind.MagnifierAbout, "", "", (string)null, "", (object)null, Permission.Standard);
    }

    private void OnAboutLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        LinkLauncher.OpenRequest(ApplicationBase.Current.ActiveLocale, NotificationKind.MagnifierAbout, "", "", (string)null, "", (object)null, Permission.Standard);
    }

    private void OnSampleSizeChanged(object sender, EventArgs e)
    {
        this.sampleSize = this.sampleSizeComboBox.SelectedIndex;
    }

    /// <summary>
    /// One refresh pass; the order matters because UpdateEditors reads the currentColor that
    /// SampleColor has just written.
    /// </summary>
    private void RefreshSample(object state = null)
    {
        this.SampleColor();
        this.UpdateEditors();
        this.DrawMagnifier();
    }

    private void OnTopMostChanged(object sender, EventArgs e)
    {
        this.TopMost = this.topMostCheckBox.Checked;
    }

    /// <summary>
    /// Must be paired with ResumeTopMost. Two Suspend calls in a row overwrite wasTopMost with
    /// false, so the later Resume leaves the window non-topmost.
    /// </summary>
    internal void SuspendTopMost()
    {
        // Called from other threads, so it re-runs itself on the UI thread through Invoke before
        // touching TopMost.
        if (this.InvokeRequired)
        {
            this.Invoke(new Action(this.SuspendTopMost));
            return;
        }
        this.wasTopMost = this.TopMost;
        this.TopMost = false;
    }

    internal void ResumeTopMost()
    {
        if (this.InvokeRequired)
        {
            this.Invoke(new Action(this.ResumeTopMost));
            return;
        }
        // Restores whatever wasTopMost holds; without an earlier Suspend that is the field's
        // default, false.
        this.TopMost = this.wasTopMost;
    }

    private void OnTimerTick(object sender, EventArgs e)
    {
        this.RefreshSample(null);
    }

    internal void UpdateTitle(Progress progress)
    {
        if (this.InvokeRequired)
        {
            // The lambda captures progress so the marshalled call repeats with the same argument.
            this.Invoke(new Action(() => this.UpdateTitle(progress)));
            return;
        }
        this.Text = string.Concat(this.baseTitle, " (", progress.Remaining.ToString(Decoder2.Decode("")), ")");
    }

    /// <summary>
    /// Repaints both panels around the current cursor position, then overlays the crosshair on top
    /// of the fresh pixels.
    /// </summary>
    private void DrawMagnifier()
    {
        var position = Cursor.Position;
        using HandleScope screen = HandleScope.Empty;
        using HandleScope magnified = new HandleScope(this.magnifiedPanel.Handle);
        using HandleScope preview = new HandleScope(this.previewPanel.Handle);
        // The destination is the panel size times the zoom and is clipped to the panel, so only
        // width/zoom source pixels show. Example: 234 px panel at zoom 5 gives an offset of
        // round(23.4) = 23. About 46.8 source pixels are visible, centred on the cursor.
        GdiNative.StretchBlt(HandleScope.ToSessionPtr(magnified), 0, 0, this.magnifiedPanel.Width * this.zoomTrackBar.Value, this.magnifiedPanel.Height * this.zoomTrackBar.Value, HandleScope.ToSessionPtr(screen), position.X - (int)Math.Round(this.magnifiedPanel.Width / 2.0 / this.zoomTrackBar.Value), position.Y - (int)Math.Round(this.magnifiedPanel.Height / 2.0 / this.zoomTrackBar.Value), this.magnifiedPanel.Width, this.magnifiedPanel.Height, RasterOperation.SourceCopy);
        // One-to-one copy of a panel-sized block centred on the cursor, e.g. 117 px each side for
        // a 234 px panel.
        GdiNative.StretchBlt(HandleScope.ToSessionPtr(preview), 0, 0, this.previewPanel.Width, this.previewPanel.Height, HandleScope.ToSessionPtr(screen), position.X - this.previewPanel.Width / 2, position.Y - this.previewPanel.Height / 2, this.previewPanel.Width, this.previewPanel.Height, RasterOperation.SourceCopy);
        this.DrawCrosshair();
    }

    /// <summary>
    /// Draws a plus sign when a single pixel is sampled, otherwise a square outlining the sampled
    /// block.
    /// </summary>
    private void DrawCrosshair()
    {
        // The graphics fields are set to null in SaveWindowState, so this return also covers ticks
        // after closing.
        if (this.magnifiedGraphics == null)
        {
            return;
        }
        using (var pen = new Pen(Color.Black))
        {
            double magnifiedCenterX = this.magnifiedPanel.Width / 2.0;
            double magnifiedCenterY = this.magnifiedPanel.Height / 2.0;
            // Plus sign spanning the middle third of the panel: for 234 px, from 78 to 156 on each
            // axis.
            if (this.sampleSize == 0)
            {
                int left = (int)Math.Round(2.0 * (this.magnifiedPanel.Width / 6.0));
                int right = (int)Math.Round(4.0 * (this.magnifiedPanel.Width / 6.0));
                int top = (int)Math.Round(2.0 * (this.magnifiedPanel.Height / 6.0));
                int bottom = (int)Math.Round(4.0 * (this.magnifiedPanel.Height / 6.0));
                int centerX = (int)Math.Round(magnifiedCenterX);
                int centerY = (int)Math.Round(magnifiedCenterY);
                this.magnifiedGraphics.DrawLine(pen, left, centerY, right, centerY);
                this.magnifiedGraphics.DrawLine(pen, centerX, top, centerX, bottom);
            }
            else
            {
                // Half-width of the outlined block: (sampleSize + 0.5) source pixels scaled by
                // zoom. At zoom 5 with sampleSize 1 it is 7.5, giving 110..124 after Math.Round's
                // round-half-to-even, about 15 px for a 3x3 block.
                double offset = this.zoomTrackBar.Value * (this.sampleSize + 0.5);
                int left = (int)Math.Round(magnifiedCenterX - offset);
                int right = (int)Math.Round(magnifiedCenterX + offset);
                int top = (int)Math.Round(magnifiedCenterY - offset);
                int bottom = (int)Math.Round(magnifiedCenterY + offset);
                this.magnifiedGraphics.DrawLine(pen, left, top, right, top);
                this.magnifiedGraphics.DrawLine(pen, left, bottom, right, bottom);
                this.magnifiedGraphics.DrawLine(pen, left, top, left, bottom);
                this.magnifiedGraphics.DrawLine(pen, right, top, right, bottom);
            }
            if (this.previewGraphics == null)
            {
                return;
            }
            if (this.sampleSize == 0)
            {
                int left = (int)Math.Round(2.0 * (this.previewPanel.Width / 6.0));
                int right = (int)Math.Round(4.0 * (this.previewPanel.Width / 6.0));
                int top = (int)Math.Round(2.0 * (this.previewPanel.Height / 6.0));
                int bottom = (int)Math.Round(4.0 * (this.previewPanel.Height / 6.0));
                int centerX = (int)Math.Round(this.previewPanel.Width / 2.0);
                int centerY = (int)Math.Round(this.previewPanel.Height / 2.0);
                this.previewGraphics.DrawLine(pen, left, centerY, right, centerY);
                this.previewGraphics.DrawLine(pen, centerX, top, centerX, bottom);
            }
            else
            {
                double offset = 1.0 * (this.sampleSize + 0.5);
                int left = (int)Math.Round(magnifiedCenterX - offset);
                int right = (int)Math.Round(magnifiedCenterX + offset);
                int top = (int)Math.Round(magnifiedCenterY - offset);
                int bottom = (int)Math.Round(magnifiedCenterY + offset);
                this.previewGraphics.DrawLine(pen, left, top, right, top);
                this.previewGraphics.DrawLine(pen, left, bottom, right, bottom);
                this.previewGraphics.DrawLine(pen, left, top, left, bottom);
                this.previewGraphics.DrawLine(pen, right, top, right, bottom);
            }
        }
    }

    /// <summary>
    /// Updates the position label, then reads the colour at the cursor. Index 0 reads one pixel;
    /// other indices average a square block.
    /// </summary>
    private void SampleColor()
    {
        using var screen = HandleScope.Empty;
        var position = Cursor.Position;
        this.positionLabel.Text = Decoder2.Decode("") + position.X + Decoder2.Decode("") + position.Y;
        // sampleSize is the sample-size combo's index and is passed straight through as the block
        // radius.
        this.currentColor = this.sampleSize == 0 ? RgbColor.FromHex(GdiNative.GetPixel(HandleScope.ToSessionPtr(screen), position.X, position.Y)) : this.SampleAverageColor(HandleScope.ToSessionPtr(screen), position.X, position.Y, this.sampleSize);
    }

    /// <summary>
    /// Reads every pixel in the (2*radius+1)-square centred on (x, y) and averages the COLORREF
    /// values. Radius 1 reads 9 pixels; radius 3 reads 49.
    /// </summary>
    private RgbColor SampleAverageColor(nint hdc, int x, int y, int radius)
    {
        int count = 0;
        // Stack buffer sized exactly for the square; the nested loops fill every slot, so count
        // ends equal to its length.
        Span<uint> pixels = stackalloc uint[(2 * radius + 1) * (2 * radius + 1)];
        for (int dy = -radius; dy <= radius; dy++)
            for (int dx = -radius; dx <= radius; dx++)
                pixels[count++] = GdiNative.GetPixel(hdc, x + dx, y + dy);
        return RgbColor.AverageOfColorRefs(pixels);
    }

    /// <summary>
    /// Pushes the sampled colour and its harmony into the editors without triggering
    /// OnSourceColorChanged's feedback.
    /// </summary>
    private void UpdateEditors()
    {
        // CreateRef is given false and a ref to handleEditorChanges. Restore in the finally runs
        // on every exit, including the early return.
        RefPair2<bool> restore = CoreHelpers.CreateRef<bool>(false, ref this.handleEditorChanges);
        try
        {
            // The editors or preset may not exist yet during construction, so the update is
            // skipped.
            if (this.SelectedPreset == null || this.sourceColorEditor == null || this.harmonyColorEditor == null)
            {
                return;
            }
            this.harmonyColor = this.SelectedPreset.Apply(this.currentColor);
            this.sourceColorEditor.CurrentColor = this.currentColor;
            this.harmonyColorEditor.CurrentColor = this.harmonyColor;
        }
        finally
        {
            restore.Restore();
        }
    }

    /// <summary>
    /// Reacts only to user edits; programmatic writes from UpdateEditors arrive with
    /// handleEditorChanges false.
    /// </summary>
    private void OnSourceColorChanged(object sender, EventArgs e)
    {
        if (!this.handleEditorChanges)
        {
            return;
        }
        this.currentColor = this.sourceColorEditor.CurrentColor;
        this.harmonyColor = this.SelectedPreset.Apply(this.currentColor);
        this.harmonyColorEditor.CurrentColor = this.harmonyColor;
        // Passes false, so only the direction editor's Orientation follows the edit, not its
        // SelectedColor.
        this.SyncDirectionEditor(false);
    }

    private void OnHarmonyColorChanged(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Mirrors the source colour into the direction editor, but only while its tab is visible.
    /// </summary>
    private void SyncDirectionEditor(bool updateSelectedColor = false)
    {
        // Shared re-entrancy guard with OnDirectionEditorChanged: while either one holds the flag,
        // the other returns at once.
        if (ControlStateHelper.IsActiveFlagSet<MagnifierForm>(this) || !this.IsDirectionTabSelected)
        {
            return;
        }
        RefPair2<LoadState> flag = ControlStateHelper.SetActiveFlag<MagnifierForm>(this, default(bool?));
        try
        {
            this.directionEditor.Orientation = this.sourceColorEditor.CurrentColor;
            if (updateSelectedColor)
            {
                this.directionEditor.SelectedColor = new RgbaColor(this.sourceColorEditor.CurrentColor, 1f);
            }
        }
        finally
        {
            flag.Restore();
        }
    }

    internal void ResetPositions()
    {
        this.sourceColorEditor.colors_update(default(Vector3?));
        this.harmonyColorEditor.colors_update(default(Vector3?));
    }

    /// <summary>
    /// SelectedIndex is -1 when nothing is selected; the Max clamps that to the first preset.
    /// </summary>
    private HarmonyPreset SelectedPreset => HarmonyPreset.Presets[MathHelper.Max<int>(this.presetComboBox.SelectedIndex, 0)];

    /// <summary>
    /// Wired to both Scroll and ValueChanged, so one user move can run this twice. The label is
    /// updated before the guard so it also tracks the programmatic reset.
    /// </summary>
    private void OnZoomChanged(object sender, EventArgs e)
    {
        this.zoomLabel.Text = "x" + this.zoomTrackBar.Value.ToString();
        if (this.suppressZoomCheck)
        {
            return;
        }
        // Any zoom other than 5 starts a task whose callback puts the track bar back to 5.
        if (this.zoomTrackBar.Value != 5)
        {
            FeatureRef<bool>.ToValue(TaskRunner.RunAsync(ConnectionProfile.ProfileTable.ZoomLevels, this.isLimited ? Priority4.Elevated : Priority4.Normal, default(CardData), () =>
            {
                // The suppress flag makes the ValueChanged raised by the reset skip the check
                // instead of starting another task.
                this.suppressZoomCheck = true;
                this.zoomTrackBar.Value = 5;
                this.suppressZoomCheck = false;
            }));
        }
    }

    private void OnTabPageChanging(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Both radio buttons share this handler, so a switch raises it once for the button losing the
    /// check and once for the one gaining it.
    /// </summary>
    private void OnModeChanged(object sender, EventArgs e)
    {
        if (this.suppressModeCheck)
        {
            return;
        }
        if (this.pickModeRadioButton.Checked)
        {
            FeatureRef<bool>.ToValue(TaskRunner.RunAsync(ConnectionProfile.ProfileTable.ScreenPicking, this.isLimited ? Priority4.Elevated : Priority4.Normal, default(CardData), () =>
            {
                // Switching back to follow mode under the suppress flag keeps the nested
                // CheckedChanged from re-running the check.
                this.suppressModeCheck = true;
                this.followModeRadioButton.Checked = true;
                this.suppressModeCheck = false;
            }));
        }
        this.pickerLabel.Visible = this.pickModeRadioButton.Checked;
        // The timer runs only in follow mode on the magnifier tab; in pick mode sampling is driven
        // by the picker drag.
        this.updateTimer.Enabled = this.followModeRadioButton.Checked && this.IsMagnifierTabSelected;
    }

    protected override bool ProcessKeyPreview(ref Message m)
    {
        // 256 is WM_KEYDOWN; only Control on its own (no Shift or Alt) qualifies.
        if (m.Msg == 256 && Control.ModifierKeys == Keys.Control)
        {
            var key = (Keys)WordBits.LowWordNative(m.WParam);
            GenericPoint<int> step;
            if (key == Keys.Down) step = new GenericPoint<int>(0, 1);
            else if (key == Keys.Up) step = new GenericPoint<int>(0, -1);
            else if (key == Keys.Left) step = new GenericPoint<int>(-1, 0);
            else if (key == Keys.Right) step = new GenericPoint<int>(1, 0);
            else step = GenericPoint<int>.None();
            // An arrow step nudges the real cursor one pixel and refreshes at once. Returning true
            // consumes the key so focused controls do not also handle it.
            if (!step.IsTupleForm)
            {
                Cursor.Position = new Point(Cursor.Position.X + step.X, Cursor.Position.Y + step.Y);
                this.RefreshSample(null);
                return true;
            }
        }
        return base.ProcessKeyPreview(ref m);
    }

    /// <summary>
    /// Dragging with the left button held over the picker turns on the timer, so the sample follows
    /// the cursor until the button is released.
    /// </summary>
    private void OnPickerMouseMove(object sender, MouseEventArgs e)
    {
        if (e.Button == MouseButtons.Left)
        {
            this.pickerLabel.Cursor = Cursors.Cross;
            this.updateTimer.Enabled = true;
        }
    }

    private void OnPickerMouseUp(object sender, MouseEventArgs e)
    {
        this.updateTimer.Enabled = false;
        this.pickerLabel.Cursor = Cursors.Default;
    }

    private void UpdateTimerState()
    {
        // Also stops sampling while minimized, unlike the check in OnModeChanged.
        this.updateTimer.Enabled = this.followModeRadioButton.Checked && this.IsMagnifierTabSelected && this.WindowState != FormWindowState.Minimized;
    }

    /// <summary>
    /// Enforces a preset limit only when isLimited is set.
    /// </summary>
    private void OnPresetChanged(object sender, EventArgs e)
    {
        if (this.suppressPresetCheck)
        {
            return;
        }
        if (!this.isLimited)
        {
            return;
        }
        var index = this.presetComboBox.SelectedIndex;
        if (index < 0)
        {
            return;
        }
        var limit = TaskRunner.ResolveValue<int>(ConnectionProfile.ProfileTable.PresetCount, null);
        // A limit of 0 or less means no cap. Example: limit 3 and index 4 reverts the combo to
        // lastPresetIndex and requests the PresetCount feature.
        if (limit > 0 && index >= limit)
        {
            // The revert re-raises SelectedIndexChanged; the flag turns that nested call into a
            // no-op.
            this.suppressPresetCheck = true;
            index = (this.presetComboBox.SelectedIndex = this.lastPresetIndex);
            this.suppressPresetCheck = false;
            TaskRunner.Request(ConnectionProfile.ProfileTable.PresetCount, Priority4.Elevated, default(CardData));
            return;
        }
        this.harmonyColor = this.SelectedPreset.Apply(this.currentColor);
        this.harmonyColorEditor.CurrentColor = this.harmonyColor;
        // Remembered only after a choice is accepted, so it is always a valid revert target.
        this.lastPresetIndex = index;
    }

    private void OnTabChanged(object sender, EventArgs e)
    {
        this.UpdateTimerState();
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        this.SaveWindowState();
        base.OnFormClosing(e);
    }

    /// <summary>
    /// Stops the timer before releasing the graphics objects, so a later tick sees null and
    /// DrawCrosshair returns early.
    /// </summary>
    private void SaveWindowState()
    {
        this.updateTimer.Enabled = false;
        this.magnifiedGraphics?.Dispose();
        this.previewGraphics?.Dispose();
        this.magnifiedGraphics = this.previewGraphics = null;
    }

    private void OnCornerButtonClick(object sender, EventArgs e)
    {
        new AboutDialog().ShowInfoDialog(this);
    }

    private void OnUpdateLinkClick(object sender, EventArgs e)
    {
        LinkLauncher.OpenDefault("", "", (string)null, "", (object)null, Permission.Full);
    }

    private void OnCopyBackClick(object sender, EventArgs e)
    {
        this.sourceColorEditor.CurrentColor = this.harmonyColorEditor.CurrentColor;
    }

    /// <summary>
    /// Writes back into the source editor under the shared flag, so SyncDirectionEditor does not
    /// echo the change back.
    /// </summary>
    private void OnDirectionEditorChanged(object sender, EventArgs e)
    {
        if (ControlStateHelper.IsActiveFlagSet<MagnifierForm>(this))
        {
            return;
        }
        RefPair2<LoadState> flag = ControlStateHelper.SetActiveFlag<MagnifierForm>(this, default(bool?));
        try
        {
            // When the axis orders match and are not the default, only the direction is copied;
            // otherwise the whole orientation replaces the source colour.
            if (this.directionEditor.AxisOrder == this.sourceColorEditor.color_preset_index && this.directionEditor.AxisOrder != default)
            {
                this.sourceColorEditor.color = this.directionEditor.Direction;
                return;
            }
            this.sourceColorEditor.CurrentColor = this.directionEditor.Orientation;
        }
        finally
        {
            flag.Restore();
        }
    }

    /// <summary>
    /// Stores all format settings, persists them, then applies the interval and reloads the formats
    /// so the new settings take effect.
    /// </summary>
    private void OnApplyClick(object sender, EventArgs e)
    {
        Services.FormatConstants.Separator = this.separatorTextBox.Text;
        Services.FormatConstants.Assignment = this.assignmentComboBox.Text;
        Services.FormatConstants.Spacing = this.spacingCheckBox.Checked ? " " : "";
        Services.FormatConstants.UseQuotes = this.optionCheckBox.Checked;
        Services.FormatConstants.DecimalPlaces = (int)Math.Round(this.decimalsUpDown.Value);
        // The up-down's 10..1000 range keeps the value a valid positive Timer interval.
        Services.FormatConstants.RefreshInterval = (int)Math.Round(this.intervalUpDown.Value);
        Services.FormatConstants.Save();
        // Read back from the stored settings after Save rather than from the control.
        this.updateTimer.Interval = Services.FormatConstants.RefreshInterval;
        ColorFormat.ReloadFormats();
        this.ResetPositions();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the layout and wires every handler. The timer starts enabled at 70 ms, while the
    /// interval control shows 75 until Apply is pressed. The zoom bar runs from 1 to 10 with a
    /// default of 5.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new Container();
        new System.ComponentModel.ComponentResourceManager(typeof(MagnifierForm));
        this.magnifierGroupBox = new GroupBox();
        this.previewCaptionLabel = new Label();
        this.magnifiedCaptionLabel = new Label();
        this.zoomLabel = new Label();
        this.previewPanel = new TexturePanel();
        this.zoomTrackBar = new TrackBar();
        this.magnifiedPanel = new TexturePanel();
        this.topMostCheckBox = new CheckBox();
        this.updateTimer = new System.Windows.Forms.Timer(this.components);
        this.positionLabel = new Label();
        this.presetComboBox = new ComboBox();
        this.presetLabel = new Label();
        this.harmonyGroupBox = new GroupBox();
        this.copyBackButton = new Button();
        this.cornerButton = new Button();
        this.presetCaptionLabel = new Label();
        this.harmonyHintLabel = new Label();
        this.sampleSizeComboBox = new ComboBox();
        this.sampleSizeLabel = new Label();
        this.pickerLabel = new Label();
        this.modePanel = new Panel();
        this.spareLabel = new Label();
        this.tooltipManager = new TooltipManager();
        this.updateLinkLabel = new Label();
        this.tabControl = new TabControl();
        this.magnifierTabPage = new TabPage();
        this.directionTabPage = new TabPage();
        this.directionEditor = new DirectionEditor();
        this.settingsTabPage = new TabPage();
        this.aboutTabPage = new TabPage();
        this.applyButton = new Button();
        this.formatGroupBox = new GroupBox();
        this.decimalsUpDown = new NumericUpDown();
        this.spacingCheckBox = new CheckBox();
        this.assignmentComboBox = new ComboBox();
        this.assignmentLabel = new Label();
        this.optionCheckBox = new CheckBox();
        this.separatorTextBox = new TextBox();
        this.separatorLabel = new Label();
        this.decimalsLabel = new Label();
        this.aboutImageLabel = new Label();
        this.aboutLinkLabel = new Label();
        this.intervalGroupBox = new GroupBox();
        this.intervalUpDown = new NumericUpDown();
        this.intervalLabel = new Label();
        this.followModeRadioButton = new RadioButton();
        this.pickModeRadioButton = new RadioButton();
        this.modeLabel = new Label();
        this.hintBarLabel = new Label();
        this.magnifierGroupBox.SuspendLayout();
        ((ISupportInitialize)this.zoomTrackBar).BeginInit();
        this.harmonyGroupBox.SuspendLayout();
        this.modePanel.SuspendLayout();
        this.tabControl.SuspendLayout();
        this.magnifierTabPage.SuspendLayout();
        this.directionTabPage.SuspendLayout();
        this.settingsTabPage.SuspendLayout();
        this.aboutTabPage.SuspendLayout();
        this.formatGroupBox.SuspendLayout();
        ((ISupportInitialize)this.decimalsUpDown).BeginInit();
        this.intervalGroupBox.SuspendLayout();
        ((ISupportInitialize)this.intervalUpDown).BeginInit();
        this.SuspendLayout();
        this.magnifierGroupBox.Controls.Add(this.previewCaptionLabel);
        this.magnifierGroupBox.Controls.Add(this.magnifiedCaptionLabel);
        this.magnifierGroupBox.Controls.Add(this.zoomLabel);
        this.magnifierGroupBox.Controls.Add(this.previewPanel);
        this.magnifierGroupBox.Controls.Add(this.zoomTrackBar);
        this.magnifierGroupBox.Controls.Add(this.magnifiedPanel);
        this.magnifierGroupBox.Font = new Font(Decoder2.Decode("_"), 10f, FontStyle.Regular, GraphicsUnit.Point);
        this.magnifierGroupBox.Location = new Point(1, 58);
        this.magnifierGroupBox.Size = new Size(534, 280);
        this.magnifierGroupBox.TabIndex = 0;
        this.magnifierGroupBox.TabStop = false;
        this.magnifierGroupBox.Text = Decoder2.Decode("");
        this.previewCaptionLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.previewCaptionLabel.Location = new Point(289, 17);
        this.previewCaptionLabel.Name = Decoder2.Decode("");
        this.previewCaptionLabel.Size = new Size(126, 21);
        this.previewCaptionLabel.TabIndex = 5;
        this.previewCaptionLabel.Text = Decoder2.Decode("");
        this.magnifiedCaptionLabel.Location = new Point(5, 17);
        this.magnifiedCaptionLabel.Name = Decoder2.Decode("");
        this.magnifiedCaptionLabel.Size = new Size(126, 21);
        this.magnifiedCaptionLabel.TabIndex = 4;
        this.magnifiedCaptionLabel.Text = Decoder2.Decode("");
        this.zoomLabel.Anchor = AnchorStyles.Top;
        this.zoomLabel.Location = new Point(249, 16);
        this.zoomLabel.Name = Decoder2.Decode("");
        this.zoomLabel.Size = new Size(30, 22);
        this.zoomLabel.TabIndex = 3;
        this.zoomLabel.Text = "x5";
        this.zoomLabel.TextAlign = ContentAlignment.MiddleCenter;
        this.previewPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
        this.previewPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.previewPanel.TexturedBackground = false;
        this.previewPanel.Location = new Point(292, 38);
        this.previewPanel.Name = Decoder2.Decode("");
        this.previewPanel.Size = new Size(234, 234);
        this.previewPanel.TabIndex = 2;
        this.zoomTrackBar.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
        this.zoomTrackBar.AutoSize = false;
        this.zoomTrackBar.Location = new Point(244, 39);
        this.zoomTrackBar.Maximum = 10;
        this.zoomTrackBar.Minimum = 1;
        this.zoomTrackBar.SmallChange = 1;
        this.zoomTrackBar.LargeChange = 1;
        this.zoomTrackBar.Name = Decoder2.Decode("");
        this.zoomTrackBar.Orientation = System.Windows.Forms.Orientation.Vertical;
        this.zoomTrackBar.Size = new Size(48, 233);
        this.zoomTrackBar.TabIndex = 1;
        this.zoomTrackBar.TickStyle = TickStyle.Both;
        this.zoomTrackBar.Value = 5;
        this.zoomTrackBar.Scroll += new EventHandler(this.OnZoomChanged);
        this.zoomTrackBar.ValueChanged += new EventHandler(this.OnZoomChanged);
        this.magnifiedPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
        this.magnifiedPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.magnifiedPanel.TexturedBackground = false;
        this.magnifiedPanel.Location = new Point(8, 38);
        this.magnifiedPanel.Name = Decoder2.Decode("");
        this.magnifiedPanel.Size = new Size(234, 234);
        this.magnifiedPanel.TabIndex = 0;
        this.topMostCheckBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.topMostCheckBox.Checked = true;
        this.topMostCheckBox.CheckState = CheckState.Checked;
        this.topMostCheckBox.Location = new Point(460, 680);
        this.topMostCheckBox.Name = Decoder2.Decode("");
        this.topMostCheckBox.Size = new Size(105, 20);
        this.topMostCheckBox.TabIndex = 2;
        this.topMostCheckBox.Text = Decoder2.Decode("");
        this.topMostCheckBox.CheckedChanged += new EventHandler(this.OnTopMostChanged);
        this.updateTimer.Enabled = true;
        this.updateTimer.Interval = 70;
        this.updateTimer.Tick += new EventHandler(this.OnTimerTick);
        this.positionLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        this.positionLabel.ImageAlign = ContentAlignment.MiddleLeft;
        this.positionLabel.Location = new Point(12, 680);
        this.positionLabel.Name = Decoder2.Decode("");
        this.positionLabel.Size = new Size(112, 20);
        this.positionLabel.TabIndex = 4;
        this.presetComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        this.presetComboBox.ItemHeight = 15;
        this.presetComboBox.Location = new Point(285, 27);
        this.presetComboBox.Name = Decoder2.Decode("");
        this.presetComboBox.Size = new Size(239, 23);
        this.presetComboBox.TabIndex = 6;
        this.presetComboBox.SelectedIndexChanged += new EventHandler(this.OnPresetChanged);
        this.presetLabel.Location = new Point(17, 30);
        this.presetLabel.Name = Decoder2.Decode("");
        this.presetLabel.Size = new Size(101, 19);
        this.presetLabel.TabIndex = 4;
        this.presetLabel.Text = Decoder2.Decode("");
        this.harmonyGroupBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.harmonyGroupBox.Controls.Add(this.copyBackButton);
        this.harmonyGroupBox.Controls.Add(this.presetCaptionLabel);
        this.harmonyGroupBox.Controls.Add(this.presetComboBox);
        this.harmonyGroupBox.Controls.Add(this.presetLabel);
        this.harmonyGroupBox.Controls.Add(this.harmonyHintLabel);
        this.harmonyGroupBox.Location = new Point(10, 400);
        this.harmonyGroupBox.Name = Decoder2.Decode("");
        this.harmonyGroupBox.Font = new Font(Decoder2.Decode("_"), 10f, FontStyle.Regular, GraphicsUnit.Point);
        this.harmonyGroupBox.Size = new Size(538, 276);
        this.harmonyGroupBox.TabIndex = 1;
        this.harmonyGroupBox.TabStop = false;
        this.harmonyGroupBox.Text = Decoder2.Decode("");
        this.copyBackButton.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.copyBackButton.FlatStyle = FlatStyle.System;
        this.copyBackButton.Font = new Font(Decoder2.Decode("_"), 12f, FontStyle.Regular, GraphicsUnit.Point);
        this.copyBackButton.Location = new Point(263, 60);
        this.copyBackButton.Name = Decoder2.Decode("");
        this.copyBackButton.Size = new Size(14, 204);
        this.copyBackButton.TabIndex = 42;
        this.copyBackButton.Text = "3";
        this.tooltipManager.SetTargetText(this.copyBackButton, "", Decoder2.Decode(""), null);
        this.copyBackButton.Click += new EventHandler(this.OnCopyBackClick);
        this.cornerButton.FlatStyle = FlatStyle.System;
        this.cornerButton.Font = new Font(Decoder2.Decode("_"), 12f, FontStyle.Bold, GraphicsUnit.Point);
        this.cornerButton.Location = new Point(518, 8);
        this.cornerButton.Name = Decoder2.Decode("");
        this.cornerButton.Size = new Size(32, 32);
        this.cornerButton.TabIndex = 44;
        this.cornerButton.Text = "\uE2C0";
        this.tooltipManager.SetTargetText(this.cornerButton, "", Decoder2.Decode(""), null);
        this.cornerButton.Click += new EventHandler(this.OnCornerButtonClick);
        this.presetCaptionLabel.Location = new Point(220, 31);
        this.presetCaptionLabel.Name = Decoder2.Decode("");
        this.presetCaptionLabel.Size = new Size(63, 20);
        this.presetCaptionLabel.TabIndex = 29;
        this.presetCaptionLabel.Text = Decoder2.Decode("");
        this.harmonyHintLabel.Location = new Point(278, 54);
        this.harmonyHintLabel.Name = Decoder2.Decode("");
        this.harmonyHintLabel.Size = new Size(256, 216);
        this.harmonyHintLabel.TabIndex = 39;
        this.harmonyHintLabel.TextAlign = ContentAlignment.MiddleCenter;
        this.harmonyHintLabel.Visible = false;
        this.sampleSizeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        this.sampleSizeComboBox.Items.AddRange(new object[4] { Decoder2.Decode("ª"), Decoder2.Decode("ª"), Decoder2.Decode("ª"), Decoder2.Decode("ª") });
        this.sampleSizeComboBox.Location = new Point(103, 9);
        this.sampleSizeComboBox.Name = Decoder2.Decode("");
        this.sampleSizeComboBox.Size = new Size(104, 23);
        this.sampleSizeComboBox.TabIndex = 7;
        this.sampleSizeLabel.Location = new Point(0, 12);
        this.sampleSizeLabel.Name = Decoder2.Decode("");
        this.sampleSizeLabel.Size = new Size(100, 19);
        this.sampleSizeLabel.TabIndex = 8;
        this.sampleSizeLabel.Text = Decoder2.Decode("");
        this.sampleSizeLabel.TextAlign = ContentAlignment.TopRight;
        this.pickerLabel.AutoSize = false;
        this.pickerLabel.AutoEllipsis = false;
        this.pickerLabel.Cursor = Cursors.Cross;
        this.pickerLabel.Location = new Point(277, 11);
        this.pickerLabel.Font = new Font(Decoder2.Decode("_"), 17f, FontStyle.Regular, GraphicsUnit.Point);
        this.pickerLabel.Name = Decoder2.Decode("");
        this.pickerLabel.Size = new Size(42, 42);
        this.pickerLabel.TabStop = false;
        this.pickerLabel.Text = "\uE12E";
        this.tooltipManager.SetTargetText(this.pickerLabel, "", Decoder2.Decode(""), null);
        this.pickerLabel.MouseMove += new MouseEventHandler(this.OnPickerMouseMove);
        this.pickerLabel.MouseUp += new MouseEventHandler(this.OnPickerMouseUp);
        this.modePanel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.modePanel.Controls.Add(this.pickModeRadioButton);
        this.modePanel.Controls.Add(this.pickerLabel);
        this.modePanel.Controls.Add(this.followModeRadioButton);
        this.modePanel.Controls.Add(this.modeLabel);
        this.modePanel.Location = new Point(217, 0);
        this.modePanel.Name = Decoder2.Decode("");
        this.modePanel.Size = new Size(315, 42);
        this.modePanel.TabIndex = 10;
        this.modePanel.Visible = true;
        this.updateLinkLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.updateLinkLabel.Cursor = Cursors.Hand;
        this.updateLinkLabel.Font = new Font(Decoder2.Decode("_"), 8.25f, FontStyle.Bold | FontStyle.Underline, GraphicsUnit.Point);
        this.updateLinkLabel.ForeColor = Color.Blue;
        this.updateLinkLabel.Location = new Point(112, 679);
        this.updateLinkLabel.Name = Decoder2.Decode("");
        this.updateLinkLabel.Size = new Size(319, 21);
        this.updateLinkLabel.TabIndex = 11;
        this.updateLinkLabel.TextAlign = ContentAlignment.MiddleCenter;
        this.updateLinkLabel.Visible = false;
        this.updateLinkLabel.Click += new EventHandler(this.OnUpdateLinkClick);
        this.tabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.tabControl.Controls.Add(this.magnifierTabPage);
        this.tabControl.Controls.Add(this.directionTabPage);
        this.tabControl.Controls.Add(this.settingsTabPage);
        this.tabControl.Controls.Add(this.aboutTabPage);
        this.tabControl.Font = new Font(Decoder2.Decode("_"), 14f, FontStyle.Regular, GraphicsUnit.Point);
        this.tabControl.Location = new Point(7, 8);
        this.tabControl.Name = Decoder2.Decode("");
        this.tabControl.SizeMode = TabSizeMode.Normal;
        this.tabControl.SelectedIndex = 0;
        this.tabControl.Size = new Size(544, 378);
        this.tabControl.TabIndex = 13;
        this.magnifierTabPage.Controls.Add(this.magnifierGroupBox);
        this.magnifierTabPage.Controls.Add(this.sampleSizeLabel);
        this.magnifierTabPage.Controls.Add(this.sampleSizeComboBox);
        this.magnifierTabPage.Controls.Add(this.modePanel);
        this.magnifierTabPage.Controls.Add(this.hintBarLabel);
        this.magnifierTabPage.Location = new Point(4, 24);
        this.magnifierTabPage.Name = Decoder2.Decode("");
        this.magnifierTabPage.Padding = new Padding(3);
        this.magnifierTabPage.Size = new Size(536, 350);
        this.magnifierTabPage.TabIndex = 0;
        this.magnifierTabPage.Font = new Font(Decoder2.Decode("_"), 9f, FontStyle.Regular, GraphicsUnit.Point);
        this.magnifierTabPage.Text = Decoder2.Decode("");
        this.directionTabPage.Controls.Add(this.directionEditor);
        this.directionTabPage.Location = new Point(4, 24);
        this.directionTabPage.Name = Decoder2.Decode("");
        this.directionTabPage.Padding = new Padding(3);
        this.directionTabPage.Size = new Size(536, 350);
        this.directionTabPage.TabIndex = 1;
        this.directionTabPage.Font = new Font(Decoder2.Decode("_"), 9f, FontStyle.Regular, GraphicsUnit.Point);
        this.directionTabPage.Text = Decoder2.Decode("");
        this.directionEditor.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.directionEditor.BackColor = Color.Transparent;
        this.directionEditor.Location = new Point(0, 3);
        this.directionEditor.Name = "cp";
        this.directionEditor.ContainerSize = new Size(537, 347);
        this.directionEditor.ShowSwapOption = true;
        this.directionEditor.ShowAlpha = false;
        this.directionEditor.TabIndex = 0;
        this.directionEditor.EditorChanged += new EventHandler<EventArgs>(this.OnDirectionEditorChanged);
        this.settingsTabPage.Controls.Add(this.applyButton);
        this.settingsTabPage.Controls.Add(this.formatGroupBox);
        this.settingsTabPage.Controls.Add(this.intervalGroupBox);
        this.settingsTabPage.Location = new Point(4, 24);
        this.settingsTabPage.Name = Decoder2.Decode("");
        this.settingsTabPage.Padding = new Padding(3);
        this.settingsTabPage.Size = new Size(536, 350);
        this.settingsTabPage.TabIndex = 2;
        this.settingsTabPage.Font = new Font(Decoder2.Decode("_"), 9f, FontStyle.Regular, GraphicsUnit.Point);
        this.settingsTabPage.Text = Decoder2.Decode("");
        this.aboutTabPage.Location = new Point(4, 24);
        this.aboutTabPage.Controls.Add(this.aboutImageLabel);
        this.aboutTabPage.Controls.Add(this.aboutLinkLabel);
        this.aboutTabPage.Padding = new Padding(3);
        this.aboutTabPage.Size = new Size(536, 350);
        this.aboutTabPage.TabIndex = 3;
        this.aboutTabPage.Font = new Font(Decoder2.Decode("_"), 9f, FontStyle.Regular, GraphicsUnit.Point);
        this.aboutTabPage.Text = Decoder2.Decode("");
        this.aboutImageLabel.Location = new Point(0, 5);
        this.aboutImageLabel.Size = new Size(536, 312);
        this.aboutImageLabel.TextAlign = ContentAlignment.TopCenter;
        this.aboutImageLabel.Cursor = Cursors.Hand;
        this.aboutImageLabel.Font = new Font(Decoder2.Decode("_"), 11f, FontStyle.Bold, GraphicsUnit.Point);
        this.aboutImageLabel.Text = Decoder2.Decode("");
        this.aboutImageLabel.Image = (Image)ImageEffects.ResizeImage(AppResources.AboutBanner, 536, 280, GraphicsSettings.WithInterpolationMode(InterpolationMode.HighQualityBicubic), default(ImageOptions), Padding2.Fit);
        this.aboutImageLabel.Click += new EventHandler(this.OnAboutClick);
        this.aboutImageLabel.ImageAlign = ContentAlignment.BottomCenter;
        this.aboutLinkLabel.Location = new Point(0, 317);
        this.aboutLinkLabel.Size = new Size(536, 20);
        this.aboutLinkLabel.TextAlign = ContentAlignment.MiddleCenter;
        this.aboutLinkLabel.Font = new Font(Decoder2.Decode("_"), 10f, FontStyle.Bold | FontStyle.Underline, GraphicsUnit.Point);
        this.aboutLinkLabel.Text = Decoder2.Decode("");
        this.aboutLinkLabel.Cursor = Cursors.Hand;
        this.aboutLinkLabel.Click += new EventHandler(this.OnAboutClick);
        this.tooltipManager.SetTargetTextOnly(this.aboutImageLabel, Decoder2.Decode("?"));
        this.tooltipManager.SetTargetTextOnly(this.aboutLinkLabel, Decoder2.Decode("?"));
        this.applyButton.FlatStyle = FlatStyle.System;
        this.applyButton.Location = new Point(327, 290);
        this.applyButton.Name = Decoder2.Decode("");
        this.applyButton.Size = new Size(95, 29);
        this.applyButton.TabIndex = 6;
        this.applyButton.Font = new Font(Decoder2.Decode("_"), 9f, FontStyle.Regular, GraphicsUnit.Point);
        this.applyButton.Text = Decoder2.Decode("");
        this.applyButton.UseVisualStyleBackColor = true;
        this.applyButton.Click += new EventHandler(this.OnApplyClick);
        this.formatGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.formatGroupBox.Controls.Add(this.decimalsUpDown);
        this.formatGroupBox.Controls.Add(this.spacingCheckBox);
        this.formatGroupBox.Controls.Add(this.assignmentComboBox);
        this.formatGroupBox.Controls.Add(this.assignmentLabel);
        this.formatGroupBox.Controls.Add(this.optionCheckBox);
        this.formatGroupBox.Controls.Add(this.separatorTextBox);
        this.formatGroupBox.Controls.Add(this.separatorLabel);
        this.formatGroupBox.Controls.Add(this.decimalsLabel);
        this.formatGroupBox.Location = new Point(115, 107);
        this.formatGroupBox.Name = Decoder2.Decode("");
        this.formatGroupBox.Size = new Size(307, 182);
        this.formatGroupBox.TabIndex = 5;
        this.formatGroupBox.TabStop = false;
        this.formatGroupBox.Text = Decoder2.Decode("");
        this.decimalsUpDown.Location = new Point(163, 27);
        this.decimalsUpDown.Maximum = new decimal(new int[] { 4, 0, 0, 0 });
        this.decimalsUpDown.Name = Decoder2.Decode("");
        this.decimalsUpDown.Size = new Size(58, 23);
        this.decimalsUpDown.TabIndex = 1;
        this.spacingCheckBox.Location = new Point(10, 89);
        this.spacingCheckBox.Name = Decoder2.Decode("");
        this.spacingCheckBox.Size = new Size(288, 19);
        this.spacingCheckBox.TabIndex = 7;
        this.spacingCheckBox.Text = Decoder2.Decode("");
        this.assignmentComboBox.Items.AddRange(new object[3] { "=", ":", "-" });
        this.assignmentComboBox.Location = new Point(230, 141);
        this.assignmentComboBox.Name = Decoder2.Decode("");
        this.assignmentComboBox.Size = new Size(68, 23);
        this.assignmentComboBox.TabIndex = 6;
        this.assignmentComboBox.Text = "=";
        this.assignmentLabel.Location = new Point(10, 146);
        this.assignmentLabel.Name = Decoder2.Decode("");
        this.assignmentLabel.Size = new Size(230, 19);
        this.assignmentLabel.TabIndex = 5;
        this.assignmentLabel.Text = Decoder2.Decode("");
        this.optionCheckBox.Location = new Point(10, 118);
        this.optionCheckBox.Name = Decoder2.Decode("");
        this.optionCheckBox.Size = new Size(288, 20);
        this.optionCheckBox.TabIndex = 4;
        this.optionCheckBox.Text = Decoder2.Decode("");
        this.separatorTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.separatorTextBox.Location = new Point(163, 59);
        this.separatorTextBox.Name = Decoder2.Decode("");
        this.separatorTextBox.Size = new Size(58, 23);
        this.separatorTextBox.TabIndex = 3;
        this.separatorTextBox.Text = ";";
        this.separatorLabel.Location = new Point(10, 59);
        this.separatorLabel.Name = Decoder2.Decode("");
        this.separatorLabel.Size = new Size(144, 20);
        this.separatorLabel.TabIndex = 2;
        this.separatorLabel.Text = Decoder2.Decode("");
        this.decimalsLabel.Location = new Point(10, 30);
        this.decimalsLabel.Name = Decoder2.Decode("");
        this.decimalsLabel.Size = new Size(144, 19);
        this.decimalsLabel.TabIndex = 0;
        this.decimalsLabel.Text = Decoder2.Decode("");
        this.intervalGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.intervalGroupBox.Controls.Add(this.intervalUpDown);
        this.intervalGroupBox.Controls.Add(this.intervalLabel);
        this.intervalGroupBox.Location = new Point(115, 28);
        this.intervalGroupBox.Name = Decoder2.Decode("");
        this.intervalGroupBox.Size = new Size(307, 69);
        this.intervalGroupBox.TabIndex = 4;
        this.intervalGroupBox.TabStop = false;
        this.intervalGroupBox.Text = Decoder2.Decode("");
        this.intervalUpDown.Increment = new decimal(new int[] { 10, 0, 0, 0 });
        this.intervalUpDown.Location = new Point(150, 27);
        this.intervalUpDown.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
        this.intervalUpDown.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
        this.intervalUpDown.Name = Decoder2.Decode("");
        this.intervalUpDown.Size = new Size(58, 23);
        this.intervalUpDown.TabIndex = 1;
        this.intervalUpDown.Value = new decimal(new int[] { 75, 0, 0, 0 });
        this.intervalLabel.Location = new Point(10, 30);
        this.intervalLabel.Name = Decoder2.Decode("");
        this.intervalLabel.Size = new Size(153, 19);
        this.intervalLabel.TabIndex = 0;
        this.intervalLabel.Text = Decoder2.Decode("");
        this.followModeRadioButton.AutoSize = true;
        this.followModeRadioButton.Location = new Point(104, 11);
        this.followModeRadioButton.Name = Decoder2.Decode("");
        this.followModeRadioButton.Size = new Size(81, 17);
        this.followModeRadioButton.TabIndex = 13;
        this.followModeRadioButton.TabStop = true;
        this.followModeRadioButton.Text = Decoder2.Decode("");
        this.tooltipManager.SetTargetText(this.followModeRadioButton, "", Decoder2.Decode(""), null);
        this.followModeRadioButton.UseVisualStyleBackColor = true;
        this.followModeRadioButton.CheckedChanged += new EventHandler(this.OnModeChanged);
        this.pickModeRadioButton.AutoSize = true;
        this.pickModeRadioButton.Location = new Point(203, 11);
        this.pickModeRadioButton.Name = Decoder2.Decode("");
        this.pickModeRadioButton.Size = new Size(68, 17);
        this.pickModeRadioButton.TabIndex = 14;
        this.pickModeRadioButton.TabStop = true;
        this.pickModeRadioButton.Text = Decoder2.Decode("");
        this.tooltipManager.SetTargetText(this.pickModeRadioButton, "", Decoder2.Decode(""), null);
        this.pickModeRadioButton.UseVisualStyleBackColor = true;
        this.pickModeRadioButton.CheckedChanged += new EventHandler(this.OnModeChanged);
        this.modeLabel.AutoSize = true;
        this.modeLabel.Location = new Point(8, 13);
        this.modeLabel.Name = Decoder2.Decode("");
        this.modeLabel.Size = new Size(86, 13);
        this.modeLabel.TabIndex = 15;
        this.modeLabel.Text = Decoder2.Decode("");
        this.hintBarLabel.AutoSize = false;
        this.hintBarLabel.Font = new Font(Decoder2.Decode("_"), 9f, FontStyle.Regular, GraphicsUnit.Point);
        this.hintBarLabel.Location = new Point(0, 39);
        this.hintBarLabel.Size = new Size(536, 20);
        this.hintBarLabel.TextAlign = ContentAlignment.MiddleCenter;
        this.hintBarLabel.Text = Decoder2.Decode("");
        this.tooltipManager.SetTargetText(this.hintBarLabel, "", Decoder2.Decode(""), null);
        this.AutoScaleBaseSize = new Size(6, 16);
        this.ClientSize = new Size(557, 704);
        this.Controls.Add(this.cornerButton);
        this.Controls.Add(this.tabControl);
        this.Controls.Add(this.updateLinkLabel);
        this.Controls.Add(this.positionLabel);
        this.Controls.Add(this.topMostCheckBox);
        this.Controls.Add(this.harmonyGroupBox);
        this.FormBorderStyle = FormBorderStyle.FixedSingle;
        this.Icon = AppResources.AppIcon;
        this.MaximizeBox = false;
        this.Name = Decoder2.Decode("");
        this.StartPosition = FormStartPosition.CenterScreen;
        this.TopMost = true;
        this.magnifierGroupBox.ResumeLayout(false);
        ((ISupportInitialize)this.zoomTrackBar).EndInit();
        this.harmonyGroupBox.ResumeLayout(false);
        this.modePanel.ResumeLayout(false);
        this.tabControl.ResumeLayout(false);
        this.magnifierTabPage.ResumeLayout(false);
        this.directionTabPage.ResumeLayout(false);
        this.settingsTabPage.ResumeLayout(false);
        this.aboutTabPage.ResumeLayout(false);
        this.formatGroupBox.ResumeLayout(false);
        this.formatGroupBox.PerformLayout();
        ((ISupportInitialize)this.decimalsUpDown).EndInit();
        this.intervalGroupBox.ResumeLayout(false);
        ((ISupportInitialize)this.intervalUpDown).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
