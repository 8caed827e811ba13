/*
 * Provides a drop-down duration chooser: a list of preset durations, optionally headed by a zero
 * row and followed by an infinite row and a final custom row, whose panel of year, day, hour,
 * minute and second boxes builds any other TimeSpan. UpdateContent fills OptionList and
 * PeriodValues in step, so a list index maps straight to its TimeSpan. SetOutputVisibility pushes
 * FDuration out to the list, the boxes and Text, and SetValue reads it back from whichever row or
 * boxes are active. Option setters only mark FDirty, and the list is rebuilt the next time the
 * drop-down opens, while FUpdating keeps the event handlers from reacting to selection and box
 * changes made by code.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

public sealed class DurationPicker : PopupComboBox
{
    private TimeSpan FDuration;
    private string FZeroLabel;
    private bool FShowZeroOption;
    private string FInfiniteLabel;
    private bool FShowInfiniteOption;
    /// <summary>
    /// Has no public setter and is assigned only in the constructor; when true, the last list row
    /// is the custom row and every "last index" test in this class relies on that.
    /// </summary>
    private bool FAllowCustom;
    private bool FAllowSeconds;
    private bool FAllowMinutes;
    private bool FAllowHours;
    private bool FAllowDays;
    private bool FAllowYears;
    /// <summary>
    /// Set to 1 when the zero row is shown; nothing else in this class reads it.
    /// </summary>
    private int DefaultIndex;
    /// <summary>
    /// Set by every option setter; the DropDownOpened handler rebuilds the list and clears it, so
    /// option changes show up only when the drop-down next opens.
    /// </summary>
    private bool FDirty;
    /// <summary>
    /// While true, OptionList_SelectedIndexChanged and NumOptions_ValueChanged do nothing. Methods
    /// that change the list or boxes from code save it, set it, and restore the saved value so that
    /// nested calls do not clear it too early.
    /// </summary>
    private bool FUpdating;
    private System.ComponentModel.IContainer? components;
    private System.Windows.Forms.Panel LimitCustom;
    private System.Windows.Forms.Panel MainPanel;
    private System.Windows.Forms.ToolTip ToolTip;

    /// <summary>
    /// Step values used for both the seconds and the minutes presets; the static constructor fills
    /// them.
    /// </summary>
    private static int[] SplitSecondsMinutes;
    private static int[] SplitHours;
    private static int[] SplitDays;
    private static int[] SplitWeeks;
    private static int[] SplitMonths;
    private static int[] SplitYears;
    /// <summary>
    /// Holds the TimeSpan for each OptionList row at the same index. Only UpdateContent changes it,
    /// always clearing and adding in step with OptionList.Items so the two stay the same length.
    /// </summary>
    private readonly List<TimeSpan> PeriodValues = new List<TimeSpan>();

    /// <summary>
    /// FUpdating stays true while the controls are built and first filled, so the handlers ignore
    /// the resulting events. InitializeComponent must run first because it creates the controls
    /// that UpdateContent and SetOutputVisibility use. FDirty is left true, so the first drop-down
    /// opening rebuilds the list once more.
    /// </summary>
    public DurationPicker()
    {
        FDuration = TimeSpan.FromDays(1);
        FZeroLabel = "Never";
        FShowZeroOption = true;
        FInfiniteLabel = "";
        FShowInfiniteOption = true;
        FAllowCustom = true;
        FAllowSeconds = true;
        FAllowMinutes = true;
        FAllowHours = true;
        FAllowDays = true;
        FAllowYears = true;
        FDirty = true;
        FUpdating = true;
        InitializeComponent();
        AttachControl(MainPanel);
        UpdateContent();
        SetOutputVisibility();
        FUpdating = false;
        YearsBox.Name = "";
        DaysBox.Name = "";
        OptionList.Name = "";
        MinutesBox.Name = "";
        HoursBox.Name = "";
        SecondsBox.Name = "";
        DropButton.Name = "";
    }

    /// <summary>
    /// Raised by the Duration setter, by picking a preset row and by the drop button. It is not
    /// raised by editing the boxes or by selecting the custom row.
    /// </summary>
    public event EventHandler<EventArgs>? DurationChanged;

    /// <summary>
    /// The setter runs SetOutputVisibility, which can trim a custom value to the allowed units, so
    /// the getter may return less than was set. For example, with seconds off and minutes on,
    /// setting 00:05:30 stores 00:05:00. DurationChanged fires after that trim, even when the value
    /// did not change.
    /// </summary>
    [JsonPropertyName("")]
    public TimeSpan Duration
    {
        get
        {
            return FDuration;
        }

        set
        {
            FDuration = value;
            SetOutputVisibility();
            DurationChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// This setter and the other label and flag setters below only store the value and mark FDirty.
    /// The list reflects the change the next time the drop-down opens, not at once.
    /// </summary>
    [JsonPropertyName("")]
    public string ZeroLabel
    {
        get
        {
            return FZeroLabel;
        }

        set
        {
            FZeroLabel = value;
            FDirty = true;
        }
    }

    [JsonPropertyName("")]
    public bool ShowZeroOption
    {
        get
        {
            return FShowZeroOption;
        }

        set
        {
            FShowZeroOption = value;
            FDirty = true;
        }
    }

    [JsonPropertyName("")]
    public string InfiniteLabel
    {
        get
        {
            return FInfiniteLabel;
        }

        set
        {
            FInfiniteLabel = value;
            FDirty = true;
        }
    }

    [JsonPropertyName("")]
    public bool ShowInfiniteOption
    {
        get
        {
            return FShowInfiniteOption;
        }

        set
        {
            FShowInfiniteOption = value;
            FDirty = true;
        }
    }

    /// <summary>
    /// Besides adding or removing the seconds presets, this flag enables SecondsBox and decides
    /// whether seconds survive in a custom value.
    /// </summary>
    [JsonPropertyName("")]
    public bool AllowSeconds
    {
        get
        {
            return FAllowSeconds;
        }

        set
        {
            FAllowSeconds = value;
            FDirty = true;
        }
    }

    [JsonPropertyName("")]
    public bool AllowMinutes
    {
        get
        {
            return FAllowMinutes;
        }

        set
        {
            FAllowMinutes = value;
            FDirty = true;
        }
    }

    [JsonPropertyName("")]
    public bool AllowHours
    {
        get
        {
            return FAllowHours;
        }

        set
        {
            FAllowHours = value;
            FDirty = true;
        }
    }

    /// <summary>
    /// Governs the day, week and month presets together, because all three are added under this
    /// flag in UpdateContent.
    /// </summary>
    [JsonPropertyName("")]
    public bool AllowDays
    {
        get
        {
            return FAllowDays;
        }

        set
        {
            FAllowDays = value;
            FDirty = true;
        }
    }

    /// <summary>
    /// When off, SetOutputVisibility drops whole years from a custom value: 400 days (1 year and 35
    /// days) becomes 35 days.
    /// </summary>
    [JsonPropertyName("")]
    public bool AllowYears
    {
        get
        {
            return FAllowYears;
        }

        set
        {
            FAllowYears = value;
            FDirty = true;
        }
    }

    /// <summary>
    /// Called only from UpdateContent, so each box's enabled state follows its flag after every
    /// rebuild.
    /// </summary>
    private void UpdateEnabledBoxes()
    {
        YearsBox.Enabled = FAllowYears;
        DaysBox.Enabled = FAllowDays;
        HoursBox.Enabled = FAllowHours;
        MinutesBox.Enabled = FAllowMinutes;
        SecondsBox.Enabled = FAllowSeconds;
    }

    /// <summary>
    /// Does the same as the DropDownOpened handler set up in InitializeComponent: rebuild the list
    /// and re-sync the display only when an option has changed since the last rebuild.
    /// </summary>
    private void RefreshIfDirty(object? HandlerSender, EventArgs HandlerEvent)
    {
        if (FDirty)
        {
            UpdateContent();
            SetOutputVisibility();
            FDirty = false;
        }
    }

    /// <summary>
    /// Reads the current duration back from the UI. A preset row supplies its PeriodValues entry,
    /// and the custom row supplies the sum of the enabled boxes. It does not raise DurationChanged;
    /// the callers that need to do so raise it themselves.
    /// </summary>
    private void SetValue(bool CloseDropDown)
    {
        // True for any row other than the custom row, which is always last while FAllowCustom is
        // set.
        if (!FAllowCustom || OptionList.SelectedIndex < OptionList.Items.Count - 1)
        {
            // SelectedIndex is -1 when nothing is selected; FDuration then keeps its old value.
            if (OptionList.SelectedIndex > -1)
            {
                FDuration = PeriodValues[OptionList.SelectedIndex];
                Text = OptionList.SelectedItem?.ToString() ?? "";
                // Days are split into 365-day years plus a remainder: 400 days gives 1 year and 35
                // days. The Math.Min calls keep large values such as TimeSpan.MaxValue within the
                // box limits.
                int YearValue = FDuration.Days / 365;
                int DayValue = FDuration.Days % 365;
                YearsBox.ClampedValue = Math.Min(YearValue, YearsBox.Maximum);
                DaysBox.ClampedValue = Math.Min(DayValue, DaysBox.Maximum);
                HoursBox.ClampedValue = FDuration.Hours;
                MinutesBox.ClampedValue = FDuration.Minutes;
                SecondsBox.ClampedValue = Duration.Seconds;
            }
        }
        else
        {
            // Boxes for disabled units count as zero, and years count as 365 days each. For
            // example, 2 years, 10 days and 3 hours give 740 days and 3 hours.
            FDuration = new TimeSpan((int)Math.Round((FAllowYears ? YearsBox.ClampedValue : 0M) * 365 + (FAllowDays ? DaysBox.ClampedValue : 0M)), (int)Math.Round(FAllowHours ? HoursBox.ClampedValue : 0M), (int)Math.Round(FAllowMinutes ? MinutesBox.ClampedValue : 0M), (int)Math.Round(FAllowSeconds ? SecondsBox.ClampedValue : 0M));
            Text = DateTimeUtil.Humanize(FDuration, false, false, false, " ", (FileAccessFlags)15, true);
        }

        // Picking a preset closes the drop-down, while box edits and selecting the custom row pass
        // false so the panel stays open.
        if (CloseDropDown) HideDropDown();
    }

    /// <summary>
    /// Pushes FDuration out to the list, the boxes and Text. If the value is not a preset, it also
    /// trims FDuration to the units that are allowed, one unit at a time from years down to
    /// seconds.
    /// </summary>
    private void SetOutputVisibility()
    {
        bool FWasUpdating = FUpdating;
        FUpdating = true;
        int Index = 0;
        bool IsCustomValue = true;

        // The first match wins. The preset values are all different, so only the zero row and the
        // custom row can both match TimeSpan.Zero.
        for (int I = 0; I <= PeriodValues.Count - 1; I++)
        {
            if (PeriodValues[I] == FDuration)
            {
                IsCustomValue = false;
                Index = I;
                break;
            }
        }

        // Computed once from the untrimmed value, so the later steps subtract or reuse these
        // numbers even after FDuration has been rebuilt.
        int YearValue = FDuration.Days / 365;
        int DayValue = FDuration.Days % 365;

        if (IsCustomValue)
        {
            if (FAllowCustom)
            {
                LimitCustom.Visible = true;
                // Selecting this row from code does not reach SetValue because FUpdating is true
                // here.
                OptionList.SelectedIndex = OptionList.Items.Count - 1;

                if (FAllowYears)
                {
                    if (YearValue > YearsBox.Maximum)
                    {
                        YearsBox.ClampedValue = YearsBox.Maximum;
                        // Caps the years at the box maximum, which is 1000 in InitializeComponent.
                        // The remaining days, hours, minutes and seconds are kept.
                        FDuration = new TimeSpan((int)Math.Round(YearsBox.Maximum * 365 + DayValue), FDuration.Hours, FDuration.Minutes, FDuration.Seconds);
                    }
                    else
                    {
                        YearsBox.ClampedValue = YearValue;
                    }
                }
                else
                {
                    YearsBox.ClampedValue = 0;
                    FDuration = new TimeSpan(DayValue, FDuration.Hours, FDuration.Minutes, FDuration.Seconds);
                }

                if (FAllowDays)
                {
                    if (DayValue > DaysBox.Maximum)
                    {
                        DaysBox.ClampedValue = DaysBox.Maximum;
                        FDuration = new TimeSpan((int)Math.Round(DaysBox.Maximum), FDuration.Hours, FDuration.Minutes, FDuration.Seconds);
                    }
                    else
                    {
                        DaysBox.ClampedValue = DayValue;
                    }
                }
                else
                {
                    DaysBox.ClampedValue = 0;
                    // Keeps whole years only: 400 days becomes 365 days.
                    FDuration = new TimeSpan(FDuration.Days - DayValue, FDuration.Hours, FDuration.Minutes, FDuration.Seconds);
                }

                if (FAllowHours)
                {
                    HoursBox.ClampedValue = FDuration.Hours;
                }
                else
                {
                    HoursBox.ClampedValue = 0;
                    // With hours off, the value keeps whole days only when days are allowed, and
                    // otherwise only minutes and seconds. For example, 2.05:30:10 becomes
                    // 2.00:00:00 when days are allowed.
                    FDuration = FAllowDays ? new TimeSpan(FDuration.Days, 0, 0, 0) : new TimeSpan(0, 0, FDuration.Minutes, FDuration.Seconds);
                }

                if (FAllowMinutes)
                {
                    MinutesBox.ClampedValue = FDuration.Minutes;
                }
                else
                {
                    MinutesBox.ClampedValue = 0;
                    // With minutes off, the value keeps days and whole hours when hours are
                    // allowed, and otherwise only its seconds.
                    FDuration = FAllowHours ? new TimeSpan(FDuration.Days, FDuration.Hours, 0, 0) : new TimeSpan(0, 0, 0, FDuration.Seconds);
                }

                if (FAllowSeconds)
                {
                    SecondsBox.ClampedValue = FDuration.Seconds;
                }
                else
                {
                    SecondsBox.ClampedValue = 0;

                    if (FAllowMinutes)
                    {
                        FDuration = new TimeSpan(FDuration.Days, FDuration.Hours, FDuration.Minutes, 0);
                    }
                    else if (FShowZeroOption)
                    {
                        OptionList.SelectedIndex = 0;
                        LimitCustom.Visible = false;
                        Text = OptionList.SelectedItem?.ToString() ?? "";
                    }
                    else
                    {
                        // With neither seconds nor minutes allowed and no zero row to select, a
                        // custom value collapses to zero.
                        FDuration = TimeSpan.Zero;
                    }
                }
            }

            // Also runs when custom values are not allowed. The list selection is then left as it
            // was, and only Text shows the unmatched value.
            Text = DateTimeUtil.Humanize(FDuration, false, false, false, " ", (FileAccessFlags)15, true);
        }
        else
        {
            LimitCustom.Visible = false;
            // A preset match hides the custom panel but still syncs the boxes, so switching to the
            // custom row starts from the preset's value.
            OptionList.SelectedIndex = Index;
            Text = OptionList.SelectedItem?.ToString() ?? "";
            YearsBox.ClampedValue = Math.Min(YearValue, YearsBox.Maximum);
            DaysBox.ClampedValue = Math.Min(DayValue, DaysBox.Maximum);
            HoursBox.ClampedValue = FDuration.Hours;
            MinutesBox.ClampedValue = FDuration.Minutes;
            SecondsBox.ClampedValue = Duration.Seconds;
        }

        FUpdating = FWasUpdating;
    }

    /// <summary>
    /// Rebuilds the list in a fixed order: zero row, seconds, minutes, hours, days, weeks, months,
    /// years, infinite row and custom row. Each label is added together with its TimeSpan so the
    /// indexes in PeriodValues stay aligned.
    /// </summary>
    private void UpdateContent()
    {
        bool WasUpdating = FUpdating;
        FUpdating = true;
        ControlHandleScope Output = ScopeFactory.CreateControlRedrawScope(OptionList, true);

        try
        {
            OptionList.BeginUpdate();
            UpdateEnabledBoxes();
            // Both collections are cleared together; clearing only one would shift every index
            // that SetValue and SetOutputVisibility look up.
            OptionList.Items.Clear();
            PeriodValues.Clear();

            if (FShowZeroOption)
            {
                DefaultIndex = 1;
                OptionList.Items.Add(ZeroLabel);
                PeriodValues.Add(TimeSpan.Zero);
            }

            if (FAllowSeconds)
            {
                for (int I = 0, LastItem = SplitSecondsMinutes.Length - 1; I <= LastItem; I++)
                {
                    // Each step array starts at 1, so adding "s" for every index after the first
                    // pluralizes every label except the first.
                    OptionList.Items.Add(SplitSecondsMinutes[I] + " second" + (I > 0 ? "s" : string.Empty));
                    PeriodValues.Add(TimeSpan.FromSeconds(SplitSecondsMinutes[I]));
                }
            }

            if (FAllowMinutes)
            {
                for (int I = 0, LastItem = SplitSecondsMinutes.Length - 1; I <= LastItem; I++)
                {
                    OptionList.Items.Add(SplitSecondsMinutes[I] + " minute" + (I > 0 ? "s" : string.Empty));
                    PeriodValues.Add(TimeSpan.FromMinutes(SplitSecondsMinutes[I]));
                }
            }

            if (FAllowHours)
            {
                for (int I = 0, LastItem = SplitHours.Length - 1; I <= LastItem; I++)
                {
                    OptionList.Items.Add(SplitHours[I] + " hour" + (I > 0 ? "s" : string.Empty));
                    PeriodValues.Add(TimeSpan.FromHours(SplitHours[I]));
                }
            }

            if (FAllowDays)
            {
                for (int I = 0, LastItem = SplitDays.Length - 1; I <= LastItem; I++)
                {
                    OptionList.Items.Add(SplitDays[I] + " day" + (I > 0 ? "s" : string.Empty));
                    PeriodValues.Add(TimeSpan.FromDays(SplitDays[I]));
                }

                for (int I = 0, LastItem = SplitWeeks.Length - 1; I <= LastItem; I++)
                {
                    OptionList.Items.Add(SplitWeeks[I] + " week" + (I > 0 ? "s" : string.Empty));
                    // Weeks are stored as 7 days each, so 3 weeks is 21 days.
                    PeriodValues.Add(TimeSpan.FromDays(SplitWeeks[I] * 7));
                }

                for (int I = 0, LastItem = SplitMonths.Length - 1; I <= LastItem; I++)
                {
                    OptionList.Items.Add(SplitMonths[I] + " month" + (I > 0 ? "s" : string.Empty));
                    // Months are a fixed 30 days and years below are 365 days, so 6 months is 180
                    // days and 2 years is 730 days.
                    PeriodValues.Add(TimeSpan.FromDays(SplitMonths[I] * 30));
                }
            }

            if (FAllowYears)
            {
                for (int I = 0, LastItem = SplitYears.Length - 1; I <= LastItem; I++)
                {
                    OptionList.Items.Add(SplitYears[I] + " year" + (I > 0 ? "s" : string.Empty));
                    PeriodValues.Add(TimeSpan.FromDays(SplitYears[I] * 365));
                }
            }

            if (FShowInfiniteOption)
            {
                OptionList.Items.Add(InfiniteLabel);
                // TimeSpan.MaxValue stands for the infinite choice; SetValue clamps its years to
                // YearsBox.Maximum when it fills the boxes.
                PeriodValues.Add(TimeSpan.MaxValue);
            }

            if (FAllowCustom)
            {
                // Must be added last, because SetValue, SetOutputVisibility and the selection
                // handler identify the custom row as Items.Count - 1. Its TimeSpan.Zero entry only
                // keeps the indexes aligned.
                OptionList.Items.Add("");
                PeriodValues.Add(TimeSpan.Zero);
            }

            OptionList.EndUpdate();
        }
        finally
        {
            // Runs even if filling the list throws an exception. FUpdating, restored after this
            // block, is not.
            Output.Dispose();
        }

        FUpdating = WasUpdating;
    }

    private void OptionList_MouseEnter(object? Sender, EventArgs E)
    {
        OptionList.Focus();
    }

    /// <summary>
    /// Ignored while FUpdating is set, so selections made by code in SetOutputVisibility do not
    /// loop back. A preset row commits, closes the drop-down and raises DurationChanged. The custom
    /// row only reads the boxes and shows the panel.
    /// </summary>
    private void OptionList_SelectedIndexChanged(object? Sender, EventArgs EventItem)
    {
        if (!FUpdating)
        {
            if (!FAllowCustom || OptionList.SelectedIndex < OptionList.Items.Count - 1)
            {
                Text = OptionList.SelectedItem?.ToString() ?? "";
                LimitCustom.Visible = false;
                SetValue(true);
                DurationChanged?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                if (FAllowCustom && OptionList.SelectedIndex == OptionList.Items.Count - 1)
                {
                    SetValue(false);
                    LimitCustom.Visible = true;
                }
            }
        }
    }

    /// <summary>
    /// Commits whatever the list and boxes hold, closes the drop-down and raises DurationChanged.
    /// This is the only place that raises the event after a custom value is edited.
    /// </summary>
    private void DropButton_Click(object? Sender, EventArgs E)
    {
        SetValue(true);
        DurationChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Shared by all five boxes. It keeps FDuration and Text up to date while the user edits,
    /// without raising DurationChanged.
    /// </summary>
    private void NumOptions_ValueChanged(object? Sender, EventArgs E)
    {
        if (!FUpdating) SetValue(false);
    }

    /// <summary>
    /// The ToolTip belongs to components, so disposing components releases it. base.Dispose runs in
    /// finally so the control is torn down even if that throws.
    /// </summary>
    protected override void Dispose(bool Disposing)
    {
        try
        {
            if (Disposing)
            {
                components?.Dispose();
            }
        }
        finally
        {
            base.Dispose(Disposing);
        }
    }

    /// <summary>
    /// Creates the controls and wires their handlers straight to the backing fields, not through
    /// the properties below. The box maximums (1000 years, 364 days, 23 hours, 59 minutes, 59
    /// seconds) match the split SetValue uses: days modulo 365 never exceeds 364. The
    /// DropDownOpened lambda at the end is where pending option changes flagged by FDirty are
    /// applied.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DurationPicker));
        fieldYearsBox = new AffixNumericUpDown();
        fieldYearsBox.ValueChanged += new System.EventHandler(NumOptions_ValueChanged);
        fieldDaysBox = new AffixNumericUpDown();
        fieldDaysBox.ValueChanged += new System.EventHandler(NumOptions_ValueChanged);
        fieldOptionList = new System.Windows.Forms.ListBox();
        fieldOptionList.MouseEnter += new System.EventHandler(OptionList_MouseEnter);
        fieldOptionList.SelectedIndexChanged += new System.EventHandler(OptionList_SelectedIndexChanged);
        fieldMinutesBox = new AffixNumericUpDown();
        fieldMinutesBox.ValueChanged += new System.EventHandler(NumOptions_ValueChanged);
        fieldHoursBox = new AffixNumericUpDown();
        fieldHoursBox.ValueChanged += new System.EventHandler(NumOptions_ValueChanged);
        fieldSecondsBox = new AffixNumericUpDown();
        fieldSecondsBox.ValueChanged += new System.EventHandler(NumOptions_ValueChanged);
        LimitCustom = new System.Windows.Forms.Panel();
        fieldDropButton = new System.Windows.Forms.Button();
        fieldDropButton.Click += new System.EventHandler(DropButton_Click);
        MainPanel = new System.Windows.Forms.Panel();
        ToolTip = new System.Windows.Forms.ToolTip(components);
        ((System.ComponentModel.ISupportInitialize)(fieldYearsBox)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(fieldDaysBox)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(fieldMinutesBox)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(fieldHoursBox)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(fieldSecondsBox)).BeginInit();
        LimitCustom.SuspendLayout();
        MainPanel.SuspendLayout();
        SuspendLayout();
        //
        // YearsBox
        //
        fieldYearsBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        fieldYearsBox.Location = new System.Drawing.Point(0, 2);
        fieldYearsBox.Maximum = new decimal(new int[] {1000, 0, 0, 0});
        fieldYearsBox.Name = "";
        fieldYearsBox.Size = new System.Drawing.Size(49, 20);
        fieldYearsBox.TabIndex = 0;
        ToolTip.SetToolTip(fieldYearsBox, "Years value");
        //
        // DaysBox
        //
        fieldDaysBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        fieldDaysBox.Location = new System.Drawing.Point(48, 2);
        fieldDaysBox.Maximum = new decimal(new int[] {364, 0, 0, 0});
        fieldDaysBox.Name = "";
        fieldDaysBox.Size = new System.Drawing.Size(49, 20);
        fieldDaysBox.TabIndex = 0;
        ToolTip.SetToolTip(fieldDaysBox, "Days value");
        //
        // OptionList
        //
        fieldOptionList.BorderStyle = System.Windows.Forms.BorderStyle.None;
        fieldOptionList.Dock = System.Windows.Forms.DockStyle.Fill;
        fieldOptionList.FormattingEnabled = true;
        fieldOptionList.Location = new System.Drawing.Point(0, 0);
        fieldOptionList.Name = "";
        fieldOptionList.Size = new System.Drawing.Size(212, 141);
        fieldOptionList.TabIndex = 1;
        //
        // MinutesBox
        //
        fieldMinutesBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        fieldMinutesBox.Location = new System.Drawing.Point(128, 2);
        fieldMinutesBox.Maximum = new decimal(new int[] {59, 0, 0, 0});
        fieldMinutesBox.Name = "";
        fieldMinutesBox.Size = new System.Drawing.Size(33, 20);
        fieldMinutesBox.TabIndex = 0;
        ToolTip.SetToolTip(fieldMinutesBox, "Minutes value");
        fieldMinutesBox.ClampedValue = new decimal(new int[] {59, 0, 0, 0});
        //
        // HoursBox
        //
        fieldHoursBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        fieldHoursBox.Location = new System.Drawing.Point(96, 2);
        fieldHoursBox.Maximum = new decimal(new int[] {23, 0, 0, 0});
        fieldHoursBox.Name = "";
        fieldHoursBox.Size = new System.Drawing.Size(33, 20);
        fieldHoursBox.TabIndex = 0;
        ToolTip.SetToolTip(fieldHoursBox, "Hours value");
        fieldHoursBox.ClampedValue = new decimal(new int[] {23, 0, 0, 0});
        //
        // SecondsBox
        //
        fieldSecondsBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        fieldSecondsBox.Location = new System.Drawing.Point(160, 2);
        fieldSecondsBox.Maximum = new decimal(new int[] {59, 0, 0, 0});
        fieldSecondsBox.Name = "";
        fieldSecondsBox.Size = new System.Drawing.Size(33, 20);
        fieldSecondsBox.TabIndex = 0;
        ToolTip.SetToolTip(fieldSecondsBox, "Seconds value");
        fieldSecondsBox.ClampedValue = new decimal(new int[] {59, 0, 0, 0});
        //
        // LimitCustom
        //
        LimitCustom.Controls.Add(fieldDropButton);
        LimitCustom.Controls.Add(fieldYearsBox);
        LimitCustom.Controls.Add(fieldDaysBox);
        LimitCustom.Controls.Add(fieldHoursBox);
        LimitCustom.Controls.Add(fieldMinutesBox);
        LimitCustom.Controls.Add(fieldSecondsBox);
        LimitCustom.Dock = System.Windows.Forms.DockStyle.Bottom;
        LimitCustom.Location = new System.Drawing.Point(0, 141);
        LimitCustom.Name = "";
        LimitCustom.Size = new System.Drawing.Size(212, 23);
        LimitCustom.TabIndex = 2;
        //
        // DropButton
        //
        fieldDropButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        fieldDropButton.FlatAppearance.BorderSize = 0;
        fieldDropButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        fieldDropButton.Image = (System.Drawing.Image)(resources.GetObject(""));
        fieldDropButton.Location = new System.Drawing.Point(191, 1);
        fieldDropButton.Name = "";
        fieldDropButton.Size = new System.Drawing.Size(21, 21);
        fieldDropButton.TabIndex = 1;
        fieldDropButton.UseVisualStyleBackColor = true;
        //
        // MainPanel
        //
        MainPanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        MainPanel.Controls.Add(fieldOptionList);
        MainPanel.Controls.Add(LimitCustom);
        MainPanel.Location = new System.Drawing.Point(0, 24);
        MainPanel.MaximumSize = new System.Drawing.Size(212, 164);
        MainPanel.MinimumSize = new System.Drawing.Size(212, 164);
        MainPanel.Name = "";
        MainPanel.Size = new System.Drawing.Size(212, 164);
        MainPanel.TabIndex = 3;
        //
        // DurationPicker
        //
        DropDownSize = new System.Drawing.Size(213, 21);
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        Controls.Add(MainPanel);
        Name = "";
        ContainerSize = new System.Drawing.Size(213, 187);
        ((System.ComponentModel.ISupportInitialize)(fieldYearsBox)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(fieldDaysBox)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(fieldMinutesBox)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(fieldHoursBox)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(fieldSecondsBox)).EndInit();
        LimitCustom.ResumeLayout(false);
        MainPanel.ResumeLayout(false);
        DropDownOpened += new System.EventHandler<System.EventArgs>((object? Sender, System.EventArgs E) =>
        {
            if (FDirty)
            {
                UpdateContent();
                SetOutputVisibility();
                FDirty = false;
            }
        });
        ResumeLayout(false);
    }

    private AffixNumericUpDown fieldYearsBox;
    /// <summary>
    /// The setter moves the ValueChanged handler from the old box to the new one. Removing a fresh
    /// delegate works because delegates compare equal by target and method.
    /// MethodImplOptions.Synchronized makes each accessor lock the instance. DaysBox, MinutesBox,
    /// HoursBox and SecondsBox below follow the same pattern.
    /// </summary>
    [JsonPropertyName("")]
    public AffixNumericUpDown YearsBox
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        get
        {
            return fieldYearsBox;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            if (fieldYearsBox != null)
            {
                fieldYearsBox.ValueChanged -= new System.EventHandler(NumOptions_ValueChanged);
            }

            fieldYearsBox = value;
            if (fieldYearsBox != null)
            {
                fieldYearsBox.ValueChanged += new System.EventHandler(NumOptions_ValueChanged);
            }
        }
    }

    private AffixNumericUpDown fieldDaysBox;
    [JsonPropertyName("")]
    public AffixNumericUpDown DaysBox
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        get
        {
            return fieldDaysBox;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            if (fieldDaysBox != null)
            {
                fieldDaysBox.ValueChanged -= new System.EventHandler(NumOptions_ValueChanged);
            }

            fieldDaysBox = value;
            if (fieldDaysBox != null)
            {
                fieldDaysBox.ValueChanged += new System.EventHandler(NumOptions_ValueChanged);
            }
        }
    }

    private System.Windows.Forms.ListBox fieldOptionList;
    /// <summary>
    /// Both list handlers are moved together, so a replacement list keeps the hover focus and the
    /// selection logic.
    /// </summary>
    [JsonPropertyName("")]
    public System.Windows.Forms.ListBox OptionList
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        get
        {
            return fieldOptionList;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            if (fieldOptionList != null)
            {
                fieldOptionList.MouseEnter -= new System.EventHandler(OptionList_MouseEnter);
                fieldOptionList.SelectedIndexChanged -= new System.EventHandler(OptionList_SelectedIndexChanged);
            }

            fieldOptionList = value;
            if (fieldOptionList != null)
            {
                fieldOptionList.MouseEnter += new System.EventHandler(OptionList_MouseEnter);
                fieldOptionList.SelectedIndexChanged += new System.EventHandler(OptionList_SelectedIndexChanged);
            }
        }
    }

    private AffixNumericUpDown fieldMinutesBox;
    [JsonPropertyName("")]
    public AffixNumericUpDown MinutesBox
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        get
        {
            return fieldMinutesBox;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            if (fieldMinutesBox != null)
            {
                fieldMinutesBox.ValueChanged -= new System.EventHandler(NumOptions_ValueChanged);
            }

            fieldMinutesBox = value;
            if (fieldMinutesBox != null)
            {
                fieldMinutesBox.ValueChanged += new System.EventHandler(NumOptions_ValueChanged);
            }
        }
    }

    private AffixNumericUpDown fieldHoursBox;
    [JsonPropertyName("")]
    public AffixNumericUpDown HoursBox
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        get
        {
            return fieldHoursBox;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            if (fieldHoursBox != null)
            {
                fieldHoursBox.ValueChanged -= new System.EventHandler(NumOptions_ValueChanged);
            }

            fieldHoursBox = value;
            if (fieldHoursBox != null)
            {
                fieldHoursBox.ValueChanged += new System.EventHandler(NumOptions_ValueChanged);
            }
        }
    }

    private AffixNumericUpDown fieldSecondsBox;
    [JsonPropertyName("")]
    public AffixNumericUpDown SecondsBox
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        get
        {
            return fieldSecondsBox;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            if (fieldSecondsBox != null)
            {
                fieldSecondsBox.ValueChanged -= new System.EventHandler(NumOptions_ValueChanged);
            }

            fieldSecondsBox = value;
            if (fieldSecondsBox != null)
            {
                fieldSecondsBox.ValueChanged += new System.EventHandler(NumOptions_ValueChanged);
            }
        }
    }

    private System.Windows.Forms.Button fieldDropButton;
    /// <summary>
    /// Moves the Click handler the same way, so a replacement button still commits the value.
    /// </summary>
    [JsonPropertyName("")]
    public System.Windows.Forms.Button DropButton
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        get
        {
            return fieldDropButton;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            if (fieldDropButton != null)
            {
                fieldDropButton.Click -= new System.EventHandler(DropButton_Click);
            }

            fieldDropButton = value;
            if (fieldDropButton != null)
            {
                fieldDropButton.Click += new System.EventHandler(DropButton_Click);
            }
        }
    }

    /// <summary>
    /// Fills the shared step arrays once for all instances. Every array starts at 1, which the
    /// pluralizing in UpdateContent relies on, and the resulting presets never collide (45 seconds,
    /// 1 minute and 18 hours, then days, 4 weeks at 28 days and 1 month at 30).
    /// </summary>
    static DurationPicker()
    {
        SplitSecondsMinutes = new int[] {1, 2, 3, 5, 10, 15, 20, 30, 45};
        SplitHours = new int[] {1, 2, 3, 6, 10, 12, 18};
        SplitDays = new int[] {1, 2, 3, 5};
        SplitWeeks = new int[] {1, 2, 3, 4};
        SplitMonths = new int[] {1, 2, 3, 4, 6, 9};
        SplitYears = new int[] {1, 2, 3, 5, 10, 15, 20};
    }
}
