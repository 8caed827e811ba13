using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public partial class MagnifierForm
{
    private static MagnifierForm instance;

    private IContainer components;

    private GroupBox magnifierGroupBox;
    private Label previewCaptionLabel;
    private Label magnifiedCaptionLabel;
    private Label zoomLabel;
    private TexturePanel previewPanel;
    private TrackBar zoomTrackBar;
    private TexturePanel magnifiedPanel;
    private CheckBox topMostCheckBox;
    private System.Windows.Forms.Timer updateTimer;
    private Label positionLabel;
    private ComboBox presetComboBox;
    private Label presetLabel;
    private GroupBox harmonyGroupBox;
    private Button copyBackButton;
    private Button cornerButton;
    private Label presetCaptionLabel;
    private Label harmonyHintLabel;
    private ComboBox sampleSizeComboBox;
    private Label sampleSizeLabel;
    private Label pickerLabel;
    private Panel modePanel;
    private Label spareLabel;
    private TooltipManager tooltipManager;
    private Label updateLinkLabel;
    private TabControl tabControl;
    private TabPage magnifierTabPage;
    private TabPage directionTabPage;
    private DirectionEditor directionEditor;
    private TabPage settingsTabPage;
    private TabPage aboutTabPage;
    private Button applyButton;
    private GroupBox formatGroupBox;
    private NumericUpDown decimalsUpDown;
    private CheckBox spacingCheckBox;
    private ComboBox assignmentComboBox;
    private Label assignmentLabel;
    private CheckBox optionCheckBox;
    private TextBox separatorTextBox;
    private Label separatorLabel;
    private Label decimalsLabel;
    private Label aboutImageLabel;
    private Label aboutLinkLabel;
    private GroupBox intervalGroupBox;
    private NumericUpDown intervalUpDown;
    private Label intervalLabel;
    private RadioButton followModeRadioButton;
    private RadioButton pickModeRadioButton;
    private Label modeLabel;
    private Label hintBarLabel;
    private ColorPickerPro.ColorPickerControl sourceColorEditor;
    private ColorPickerPro.ColorPickerControl harmonyColorEditor;

    private Graphics magnifiedGraphics;
    private Graphics previewGraphics;
    private string baseTitle;
    private int sampleSize;
    private RgbColor currentColor;
    private RgbColor harmonyColor;
    private bool handleEditorChanges = true;
    private bool isLimited;
    private bool wasTopMost;
    private bool suppressZoomCheck;
    private bool suppressModeCheck;
    private bool suppressPresetCheck;
    private int lastPresetIndex;

    public MagnifierForm()
    {
        this.InitializeComponent();
        this.isLimited = !(ClientSession.Instance?.IsActive ?? false);
        this.baseTitle = this.Text;

        this.sourceColorEditor = new ColorPickerPro.ColorPickerControl { Location = new Point(6, 54), TabIndex = 40 };
        this.harmonyColorEditor = new ColorPickerPro.ColorPickerControl { Location = new Point(278, 54), TabIndex = 41 };
        this.sourceColorEditor.color_changed += this.OnSourceColorChanged;
        this.harmonyColorEditor.color_changed += this.OnHarmonyColorChanged;
        this.harmonyGroupBox.Controls.Add(this.sourceColorEditor);
        this.harmonyGroupBox.Controls.Add(this.harmonyColorEditor);

        foreach (var preset in HarmonyPreset.Presets)
            this.presetComboBox.Items.Add(preset.Name);
        this.presetComboBox.SelectedIndex = 0;

        this.sampleSizeComboBox.SelectedIndex = 0;
        this.sampleSizeComboBox.SelectedIndexChanged += this.OnSampleSizeChanged;
        this.tabControl.Selecting += this.OnTabPageChanging;
        this.tabControl.SelectedIndexChanged += this.OnTabChanged;
        this.followModeRadioButton.Checked = true;

        var format = Services.FormatConstants;
        this.separatorTextBox.Text = format.Separator;
        this.assignmentComboBox.Text = format.Assignment;
        this.spacingCheckBox.Checked = format.Spacing.Length > 0;
        this.optionCheckBox.Checked = format.UseQuotes;
        this.decimalsUpDown.Value = format.DecimalPlaces;
        this.intervalUpDown.Value = format.RefreshInterval;
        this.updateTimer.Interval = format.RefreshInterval;

        // the update check: its link shows once the service names a newer version than this one
        if (ApplicationBase.Current?.GetSettingsStore() is ReloadNotifier updates)
        {
            updates.Subscribe(null, manifest => ApplicationBase.Current.UiDispatcher.Post(() => this.updateLinkLabel.Visible = manifest.IsSupported && manifest.Version > ApplicationBase.Current.Environment.AsVersion, false));
            updates.StartProcess();
        }

        // the crosshair is drawn on the panels' windows, made again when the form's window is
        this.magnifiedPanel.HandleCreated += (_, _) => this.magnifiedGraphics = this.magnifiedPanel.CreateGraphics();
        this.previewPanel.HandleCreated += (_, _) => this.previewGraphics = this.previewPanel.CreateGraphics();
        if (this.magnifiedPanel.IsHandleCreated) this.magnifiedGraphics = this.magnifiedPanel.CreateGraphics();
        if (this.previewPanel.IsHandleCreated) this.previewGraphics = this.previewPanel.CreateGraphics();
    }
}
