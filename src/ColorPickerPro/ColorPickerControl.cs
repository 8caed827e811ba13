/*
 * Shows one RGB color in a selectable coordinate model, with three channels either as editable
 * numeric boxes or as value and unit labels, a preview box, one swatch per channel, and a text
 * rendering in a chosen output format that the copy button puts on the clipboard. current_color
 * and current_vector are kept in step by the CurrentColor and color setters and by numeric edits,
 * and each accepted change ends in colors_update, which repaints the preview and swatches and
 * calls channel_values_update for the channel widgets and text. channel_values_update writes the
 * channel widgets under the control's active flag, and the handlers return early while that flag
 * is set, so those writes do not loop back into them. ckv lists the built-in ColorFormat.Formats
 * first and then the current model's Tiles, and that tail is rebuilt whenever the model changes.
 */
using System.Linq;
using System.Numerics;
using System.Windows.Forms;

#pragma warning disable CS0169, CA1822, UXAA6002, ASP0001, CS0618
#pragma warning disable CS1591
namespace ColorPickerPro;

public partial class ColorPickerControl : UserControlBase, IValueHolder<RgbColor>, IBindable<RgbColor>, IBounded<RgbColor> {
    public ColorPickerControl() {
        load_state = LoadState.Load;

        InitializeComponent();
        TooltipManager.defaultInstance.SetTargetTextOnly(copy_button, "");

        copy_button.Click += copy_button_Click;
        first_channel_numeric.ValueChanged += channel_value_changed;
        second_channel_numeric.ValueChanged += channel_value_changed;
        third_channel_numeric.ValueChanged += channel_value_changed;

        // The initial model is set before ValueChanged is subscribed, so model_selected_changed
        // does not run during construction.
        color_model_combo.SelectedValue = Stage2.Rgb;
        color_model_combo.ValueChanged += model_selected_changed;

        var scope = ScopeFactory.CreateComboRedrawScope(ckv, true, true);
        try {
            ckv.Items.AddRange(ColorFormat.Formats.Select(p => p.Label2).ToArray());
        } finally {
            scope.Dispose();
        }
        // The starting index of 0 matches cka's default, so a rejected later pick reverts to the
        // first format.
        ckv.SelectedIndex = 0;
        ckv.SelectedIndexChanged += type_selected_changed;

        // Must run before colors_update so that color_type_selected can resolve indices past the
        // built-in formats against the model's Tiles.
        custom_types_update(color_model.Tiles);
        current_color = RgbColor.SmallestStep;
        colors_update();
        load_state = LoadState.IsLoaded;
    }

    /// <summary>
    /// The selected color model.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("")]
    public Stage2 color_preset_index {
        get => color_model_combo.SelectedValue;
        set {
            if (color_model_combo.SelectedValue == value) return;
            color_model_combo.SelectedValue = value;
        }
    }

    /// <summary>
    /// An unknown model key falls back to CoordinateFormat.Default instead of failing.
    /// </summary>
    private CoordinateFormat color_model => CoordinateFormat.ByKey.TryGetValue(color_model_combo.SelectedValue, out var result) ? result : CoordinateFormat.Default;

    private ColorFormat color_type_selected {
        get {
            var i = ckv.SelectedIndex;
            // Indices below Formats.Length select a built-in format, and higher ones select
            // Tiles[i - Formats.Length]; for example, with 5 built-ins, index 6 gives Tiles[1] if
            // Tiles has at least 2 entries, and otherwise Formats[0].
            return i < ColorFormat.Formats.Length ? ColorFormat.Formats[i] : (color_model.Tiles?.Length > i - ColorFormat.Formats.Length ? color_model.Tiles[i - ColorFormat.Formats.Length] : ColorFormat.Formats[0]);
        }
    }

    /// <summary>
    /// true: channel values are edited in numeric boxes; false: channel values are shown as labels.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("")]
    public bool value_display {
        get => numeric_boxes_visible;
        set {
            if (numeric_boxes_visible == value) return;

            // The chained assignment keeps the backing field and all three numeric boxes equal to
            // value, while the next line gives the value and unit labels the opposite visibility.
            numeric_boxes_visible = first_channel_numeric.Visible = second_channel_numeric.Visible = third_channel_numeric.Visible = value;
            first_channel_value_label.Visible = second_channel_value_label.Visible = third_channel_value_label.Visible = first_channel_unit_label.Visible = second_channel_unit_label.Visible = third_channel_unit_label.Visible = !value;

            // A null model makes channel_values_update recompute the channel vector from
            // CurrentColor, so the newly shown widgets are filled.
            channel_values_update(null, null, default);
        }
    }

    /// <summary>
    /// The color representation selected in this color palette.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("")]
    public RgbColor CurrentColor {
        get => current_color;
        set {
            // Equality goes through RgbColor.IsEqual, so an equal color causes no redraw and no
            // color_changed.
            if (RgbColor.IsEqual(current_color, value)) return;

            current_color = value;
            // current_vector is resynced from the color so the color getter matches it.
            current_vector = value.VectorRef;
            colors_update();
            color_changed?.Invoke(this, System.EventArgs.Empty);
        }
    }

    /// <summary>
    /// The color representation selected in this color palette.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("")]
    public System.Numerics.Vector3 color {
        get => current_vector;
        set {
            if (current_vector == value) return;

            current_vector = value;
            // Passing the vector makes colors_update derive current_color from it in the origin's
            // model, rather than taking the vector from current_color.
            colors_update(value);
            color_changed?.Invoke(this, System.EventArgs.Empty);
        }
    }

    public event System.EventHandler<System.EventArgs> color_changed;

    private void model_selected_changed(object? _, System.EventArgs __) {
        if (ControlStateHelper.IsActiveFlagSet(this)) return;

        // Custom entries are rebuilt before redrawing so that the selected format resolves against
        // the new model's Tiles.
        custom_types_update(color_model.Tiles);
        colors_update();
    }

    private void type_selected_changed(object? _, System.EventArgs __) {
        // cjz is true only while this handler itself resets ckv.SelectedIndex, so the nested
        // SelectedIndexChanged is ignored.
        if (cjz) return;
        if (ControlStateHelper.IsActiveFlagSet(this)) return;

        var i = ckv.SelectedIndex;
        if (i < 0) return;

        var index_limit = TaskRunner.ResolveValue<int>(ConnectionProfile.ProfileTable.cmo, null);
        // A positive limit caps the selectable index, and zero or less allows every entry; for
        // example, with limit 3, picking index 4 reverts to cka, sends the High priority request
        // and leaves the text unchanged.
        if (index_limit > 0 && i >= index_limit) {
            cjz = true;
            i = ckv.SelectedIndex = cka;
            cjz = false;
            TaskRunner.Request(ConnectionProfile.ProfileTable.cmo, Priority4.High, default(CardData));
            return;
        }

        // Only accepted indices are remembered, which gives a rejected pick something to revert
        // to.
        cka = i;
        channel_values_update(null, null, default);
    }

    internal void colors_update(System.Nullable<System.Numerics.Vector3> color_vector = default) {
        var redraw_scope = ScopeFactory.CreateControlRedrawScope(this, true);
        try {
            var cm = color_model;
            var ct = color_type_selected;
            var cn = cm.Origin;

            // With a vector, current_color is overwritten with the vector converted in the
            // origin's model; without one, the preview shows CurrentColor unchanged.
            color_preview.BackColor = color_vector is { } c
                ? RgbColor.ToDrawingColor(current_color = ColorConversions.ToColorValue(cn.Model, c))
                : RgbColor.ToDrawingColor(CurrentColor);

            // The channel vector comes from the argument when given, or else from converting
            // CurrentColor with the selected model.
            var cl = color_vector ?? cm.ToVector(CurrentColor);
            channel_values_update(cm, ct, cl);

            first_channel_prefix_label.Text = cn.First.Prefix + ":";
            second_channel_prefix_label.Text = cn.Second.Prefix + ":";
            third_channel_prefix_label.Text = cn.Third.Prefix + ":";

            first_channel_swatch.Text = cn.First.Prefix;
            second_channel_swatch.Text = cn.Second.Prefix;
            third_channel_swatch.Text = cn.Third.Prefix;

            TooltipManager.defaultInstance.SetTargetTextOnly(first_channel_swatch, cn.First.Descriptor.Label);
            TooltipManager.defaultInstance.SetTargetTextOnly(second_channel_swatch, cn.Second.Descriptor.Label);
            TooltipManager.defaultInstance.SetTargetTextOnly(third_channel_swatch, cn.Third.Descriptor.Label);

            // Each swatch takes the current channel values and has the other two components
            // replaced by channel_preview_color, then the result is converted back to RGB for
            // display.
            var first_channel_preview = channel_preview_color(cl, cn, cn.First, 0);
            var second_channel_preview = channel_preview_color(cl, cn, cn.Second, 1);
            var third_channel_preview = channel_preview_color(cl, cn, cn.Third, 2);

            first_channel_swatch.BackColor = RgbColor.ToDrawingColor(cm.ToPosition(first_channel_preview));
            second_channel_swatch.BackColor = RgbColor.ToDrawingColor(cm.ToPosition(second_channel_preview));
            third_channel_swatch.BackColor = RgbColor.ToDrawingColor(cm.ToPosition(third_channel_preview));

            // Each swatch's foreground is derived from its own background through
            // InvertHueOpposite.
            var col = RgbColor.FromDrawingColor(first_channel_swatch.BackColor);
            first_channel_swatch.ForeColor = RgbColor.ToDrawingColor(ColorConversions.InvertHueOpposite<RgbColor>(col));
            col = RgbColor.FromDrawingColor(second_channel_swatch.BackColor);
            second_channel_swatch.ForeColor = RgbColor.ToDrawingColor(ColorConversions.InvertHueOpposite<RgbColor>(col));
            col = RgbColor.FromDrawingColor(third_channel_swatch.BackColor);
            third_channel_swatch.ForeColor = RgbColor.ToDrawingColor(ColorConversions.InvertHueOpposite<RgbColor>(col));
        } finally {
            // Disposed in finally so that the redraw scope ends even if a conversion throws.
            redraw_scope.Dispose();
        }
    }

    /// <summary>
    /// colors is a Vector3 passed by value, so the changes here never reach the caller's vector;
    /// index picks the channel being previewed, and any index other than 0, 1 or 2 throws from the
    /// switch.
    /// </summary>
    private System.Numerics.Vector3 channel_preview_color(System.Numerics.Vector3 colors, ColorSet cspace, CssLength cp, int index) {
        var color = cspace.Model;
        int index_a;
        int index_b;
        (index_a, index_b) = index switch {
            0 => (1, 2),
            1 => (0, 2),
            2 => (0, 1)
        };
        // For a hue channel in a HueFirst model that is not Hsv, index 0 turns (h, s, l) into (h,
        // 1, 0.5); in a HueLast model the two other components become 0.5 and 1.
        if (cp.UnitInfo == Priority.Hue) {
            if (PackedFormat.HasFlag(Capabilities.HueFirst, color)) {
                colors[index_a] = 1.0f;
                colors[index_b] = color == Stage2.Hsv ? 1f : 0.5f;
            } else if (PackedFormat.HasFlag(Capabilities.HueLast, color)) {
                colors[index_a] = 0.5f;
                colors[index_b] = 1f;
            }
        } else if (cp.UnitInfo == Priority.Lightness) {
            // Lightness channels are previewed with both other components set to zero.
            colors[index_a] = colors[index_b] = 0.0f;
        } else if (cp.UnitInfo == Priority.Saturation) {
            // For saturation only one other component is set to 0.5 and the remaining one keeps
            // its value.
            if (PackedFormat.HasFlag(Capabilities.HueFirst, color)) {
                colors[index_b] = 0.5f;
            } else if (PackedFormat.HasFlag(Capabilities.HueLast, color)) {
                colors[index_a] = 0.5f;
            }
        } else if (color == Stage2.Hsv) {
            // For the other Hsv channels only the second other component is zeroed.
            colors[index_b] = 0;
        } else {
            // In Rgb or LinearRgb, red 0.8 becomes (0.8, 0, 0), so each swatch shows its channel
            // alone; other models set the two other components to 0.5.
            colors[index_a] = colors[index_b] = color is Stage2.Rgb or Stage2.LinearRgb ? 0 : 0.5f;
        }
        return colors;
    }

    private void custom_types_update(ColorFormat[]? custom_types_additional) {
        // The previous index is saved because removing items may change the selection.
        var si = ckv.SelectedIndex;
        var suspend_scope = CreateView(null, ControlStates.SuspendLayoutAndRedraw);
        try {
            if (ckv.Items.Count > ColorFormat.Formats.Length) {
                // Removes every entry from Formats.Length to the end, leaving only the built-in
                // formats.
                ComboBoxExtensions.RemoveItemsInRange(ckv, IntegerRange<int>.From(ColorFormat.Formats.Length, null));
            }
            // A null or empty array adds nothing, and only the built-ins remain.
            if (custom_types_additional is not null and not { Length: 0 }) {
                var scope = ScopeFactory.CreateComboRedrawScope(ckv, true, true);
                try {
                    var items = ckv.Items;
                    var names = custom_types_additional.Select(p => p.Label2).ToArray();
                    items.AddRange(names);
                } finally {
                    scope.Dispose();
                }
            }
            // A built-in selection survives the rebuild and a custom one resets to 0; for example,
            // with 5 built-ins, index 6 becomes 0, since the old custom entry may not exist in the
            // new model.
            ckv.SelectedIndex = si < ColorFormat.Formats.Length ? si : 0;
        } finally {
            suspend_scope.Dispose();
        }
    }

    private void channel_value_changed(object? _, System.EventArgs __) {
        // Label mode and writes made under the active flag are both ignored, so only user edits in
        // the numeric boxes change the color.
        if (!value_display || ControlStateHelper.IsActiveFlagSet(this)) return;

        var previous_color = current_color;

        var channel_ratios = new System.Numerics.Vector3(
            (float)NumericUpDownHelper.GetRatio(first_channel_numeric),
            (float)NumericUpDownHelper.GetRatio(second_channel_numeric),
            (float)NumericUpDownHelper.GetRatio(third_channel_numeric)
        );

        // Each box's position in its range is read as a ratio, and the selected model turns the
        // three ratios back into an RGB color.
        current_color = color_model.ToPosition(channel_ratios);
        current_vector = current_color.VectorRef;

        // current_color is already replaced at this point, but a color equal under IsEqual skips
        // the redraw and color_changed.
        if (RgbColor.IsEqual(previous_color, current_color)) return;

        colors_update();
        color_changed?.Invoke(this, System.EventArgs.Empty);
    }

    internal void set_selection(Stage2 model, int index) {
        color_model_combo.SelectedValue = model;
        // The index is clamped to the items present once the model is set; for example, 9 with 7
        // items gives 6.
        ckv.SelectedIndex = MathHelper.ClampToRange(index, 0, ckv.Items.Count - 1);
    }

    internal int selected_type_index => ckv.SelectedIndex;

    private static readonly ColorFormat2 ckb;

    private LoadState load_state;
    private bool numeric_boxes_visible;
    private RgbColor current_color;
    private System.Numerics.Vector3 current_vector;
    /// <summary>
    /// Guards type_selected_changed while it restores ckv to cka.
    /// </summary>
    private bool cjz;
    /// <summary>
    /// Last ckv index that type_selected_changed accepted.
    /// </summary>
    private int cka;

    /// <summary>
    /// Copies the text of the selected output format to the clipboard.
    /// </summary>
    private void copy_button_Click(object? _, System.EventArgs __) {
        ClipboardService.Instance.TrySetText(output_text_box.Text);
    }

    /// <summary>
    /// Writes the channel values (numeric boxes or labels) and the text of the selected output format;
    /// without a model, those of the current selection.
    /// </summary>
    private void channel_values_update(CoordinateFormat? cm, ColorFormat? ct, System.Numerics.Vector3 cl) {
        if (cm is null) {
            cm = color_model;
            cl = cm.ToVector(CurrentColor);
        }
        ct ??= color_type_selected;
        var cn = cm.Origin;

        // The text is always formatted from CurrentColor, not from cl.
        output_text_box.Text = cm.FormatText(CurrentColor, ct);

        // The active flag covers the widget writes so that ValueChanged from the numeric boxes
        // makes channel_value_changed return early, and Restore in finally clears it even if a
        // write throws.
        var flag = ControlStateHelper.SetActiveFlag(this);
        try {
            channel_update(first_channel_numeric, first_channel_value_label, first_channel_unit_label, cn.First, cl.X);
            channel_update(second_channel_numeric, second_channel_value_label, second_channel_unit_label, cn.Second, cl.Y);
            channel_update(third_channel_numeric, third_channel_value_label, third_channel_unit_label, cn.Third, cl.Z);
        } finally {
            flag.Restore();
        }
    }

    private void channel_update(NumericUpDown numeric, Label value_label, Label unit_label, CssLength unit, float ratio) {
        if (value_display) {
            numeric.DecimalPlaces = unit.Precision;
            // The range comes from the unit's Magnitude, and the value is placed at ratio within
            // it.
            NumericUpDownHelper.SetFloatRange(numeric, unit.Magnitude);
            NumericUpDownHelper.SetValueFromRatio(numeric, ratio);
        } else {
            // The ratio is remapped to the unit's scale and printed with Precision decimals; for
            // example, Precision 2 turns 12.3456 into 12.35.
            value_label.Text = ChannelValue.Remap(ratio, unit.Magnitude).ToString("F" + unit.Precision);
            unit_label.Text = unit.Suffix;
        }
    }

    static ColorPickerControl() {
        ckb = new ColorFormat2(Channel2.None, "", ", ", PermissionFlags.None, null);
    }
}
