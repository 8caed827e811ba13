/*
 * Edits a color as a point in a selectable three-channel color space, split between a two-axis
 * plane (prism), a one-axis slider (xray) for the remaining channel, three numeric boxes, and an
 * optional opacity bar and box. Each input handler pushes its new value into the other views and
 * then raises EditorChanged through RaiseEditorChanged. Handlers share a guard: they return while
 * ControlStateHelper reports a flag on the control, and otherwise run inside a CreateView scope
 * with ControlStates.Updating. Changing the space in mode_combobox calls RebuildAxes, which reads
 * the current color in the previous space, decides which channel goes on the slider and which two
 * go on the plane, and refills every view. Two swatch labels keep a stored color: one saves the
 * current color and the other brings it back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using System.Windows.Forms;
using PartKind = FormattedTextAttribute.PartKind;

/// <summary>
/// Keeps three views of one color in step: the prism position and ZValue, the xray channel and
/// value, and the numeric box indexed by each axis cast to int. Every path that moves one of these
/// views updates the other two.
/// </summary>
public class DirectionEditor : UserControlBase, IBindable<RgbaColor>, IBounded<RgbaColor>, IValueHolder<RgbaColor> {
    /// <summary>
    /// True when the plane's FirstAxis casts to a larger int than its SecondAxis. xray then
    /// receives the plane position with X and Y exchanged, so a position of (0.7, 0.2) reaches the
    /// slider as (0.2, 0.7).
    /// </summary>
    private bool _axesSwapped;
    /// <summary>
    /// Space the current plane values are expressed in. RebuildAxes converts from it before
    /// switching and overwrites it only at the end, so during a rebuild it lags
    /// mode_combobox.SelectedValue.
    /// </summary>
    private Stage2 _colorSpace;
    /// <summary>
    /// Per-channel masks of the current space, in channel order; RebuildAxes uses their priorities
    /// to pick the slider channel.
    /// </summary>
    private (FeatureFlags,FeatureFlags,FeatureFlags) _channelMasks;
    /// <summary>
    /// Numeric boxes indexed by a Mode2 value cast to int, so each such cast must give 0, 1 or 2.
    /// The order follows the on-screen rows (alpiha_numeric, charlie_numeric, bravo_numeric by
    /// location), which puts each box beside the radio at the same index in _radios.
    /// </summary>
    private NumericUpDown[] _axes;
    /// <summary>
    /// Radios in the same row order as _axes; the checked one marks the slider channel.
    /// </summary>
    private RadioButton[] _radios;
    private bool _hasAlpha;
    private bool _constructed;
    private bool _swapVisible;
    /// <summary>
    /// Color kept by the swatch labels; its setter also repaints bravo_lock.
    /// </summary>
    private RgbaColor _color;
    private IContainer components=null;
    
    public DirectionEditor(){
        _constructed=true;
        InitializeComponent();
        
        // When this is true the constructor stops here, leaving _axes, _radios and every handler
        // below unset.
        if(ComparerFactory.IsProcessPathMatch)
            return;
        _axes=new NumericUpDown[]{alpiha_numeric,charlie_numeric,bravo_numeric};
        _radios=new RadioButton[]{alpha_checked_radio,bravo_checked_radio,charlie_checked_radio};
        mode_combobox.AutoRefresh=true;
        color_picker.BackgroundImage=GraphicsHelpers2.TextureBitmap;
        color_picker.BackgroundImageLayout=ImageLayout.Tile;
        
        // _colorSpace must equal the combo's value before the first RebuildAxes, so that the
        // conversion reads Direction in the same space it then writes.
        _colorSpace=mode_combobox.SelectedValue;
        RebuildAxes();
        mode_combobox.ValueChanged+=(sender,e) => {
            if(ControlStateHelper.IsActiveFlagSet(this))
                return;
            
            using var locker=CreateView(null,ControlStates.Updating);
            RebuildAxes();
        };
        
        alpha_checked_radio.CheckedChanged+=AxisRadio_CheckedChanged;
        bravo_checked_radio.CheckedChanged+=AxisRadio_CheckedChanged;
        charlie_checked_radio.CheckedChanged+=AxisRadio_CheckedChanged;
        
        prism.ValueChanged+=(sender,e) => {
            if(ControlStateHelper.IsActiveFlagSet(this)) return;
            using var locker=CreateView(null,ControlStates.Updating);
            // The plane move sets the slider backdrop and the boxes of the plane's two axes. The
            // slider channel's box is left alone because the slider value did not change.
            xray.SetValues(_axesSwapped ? Vector3Helpers.SwapXY(prism.Position) : prism.Position);
            NumericUpDownHelper.SetValueFromRatio(_axes[(int)prism.FirstAxis],prism.Position.X);
            NumericUpDownHelper.SetValueFromRatio(_axes[(int)prism.SecondAxis],prism.Position.Y);
            RaiseEditorChanged();
        };
        
        xray.ValueChanged+=(sender,arguments) => {
            if(ControlStateHelper.IsActiveFlagSet(this)) return;
            using var locker=CreateView(null,ControlStates.Updating);
            // A slider move changes only one channel, so the plane gets it as ZValue and only the
            // box for that channel is updated.
            prism.ZValue=xray.Value;
            NumericUpDownHelper.SetValueFromRatio(_axes[(int)xray.Channel],xray.Value);
            RaiseEditorChanged();
        };
        
        opacity_bar.ValueChanged+=(sender,arguments) => {
            // Opacity input is ignored while ShowAlpha is off.
            if(ControlStateHelper.IsActiveFlagSet(this) || !ShowAlpha) return;
            using var locker=CreateView(null,ControlStates.Updating);
            NumericUpDownHelper.SetValueFromRatio(opacity_numeric,opacity_bar.Value);
            RaiseEditorChanged();
        };
        
        alpiha_numeric.ValueChanged+=AxisNumeric_ValueChanged;
        charlie_numeric.ValueChanged+=AxisNumeric_ValueChanged;
        bravo_numeric.ValueChanged+=AxisNumeric_ValueChanged;
        
        opacity_numeric.ValueChanged+=(sender,arguments) => {
            if(ControlStateHelper.IsActiveFlagSet(this) || !ShowAlpha) return;
            using var locker=CreateView(null,ControlStates.Updating);
            opacity_bar.Value=(float)NumericUpDownHelper.GetRatio(opacity_numeric);
            RaiseEditorChanged();
        };
        
        swap_axes_checkbox.CheckedChanged+=(sender,arguments) => {
            if(ControlStateHelper.IsActiveFlagSet(this)) return;
            using var locker=CreateView(null,ControlStates.Updating);
            _axesSwapped=swap_axes_checkbox.Checked;
            // The plane's axes and its position coordinates are exchanged together, so each
            // channel keeps its value and the numeric boxes need no update.
            prism.SetAxes(prism.SecondAxis,prism.FirstAxis,false);
            prism.Position=Vector3Helpers.SwapXY(prism.Position);
        };
        
        alpha_lock.Font=new("",11,FontStyle.Underline);
        alpha_lock.Cursor=Cursors.Hand;
        // Clicking alpha_lock saves the current color; clicking bravo_lock restores it.
        alpha_lock.Click+=StoreColor;
        ControlRedrawHelper.ApplyTextAndImage(alpha_lock,"",null);
        
        bravo_lock.Font=new("",11,FontStyle.Underline);
        bravo_lock.Cursor=Cursors.Hand;
        bravo_lock.Click+=RestoreColor;
        ControlRedrawHelper.ApplyTextAndImage(bravo_lock,"",null);
    }
    
    private void StoreColor(object sender,EventArgs e){
        // Stores the opaque form of the current color; alpha is fixed at 1 whatever the opacity
        // bar shows.
        SelectedColor=new(Orientation,1f);
    }
    
    private void RestoreColor(object sender,EventArgs e){
        // The stored alpha is dropped. The Orientation setter raises no EditorChanged, so the
        // event is raised here.
        Orientation=SelectedColor.Rgb;
        RaiseEditorChanged();
    }
    
    /// <summary>
    /// Proxy for the combo's selected space; RebuildAxes and UpdateNumericInputs read the combo
    /// directly.
    /// </summary>
    [DefaultValue(default(Stage2))]
    [JsonPropertyName("axisOrder")]
    public Stage2 AxisOrder {get=>mode_combobox.SelectedValue;set=>mode_combobox.SelectedValue=value;}
    
    [DefaultValue(false)]
    [JsonPropertyName("showAlpha")]
    public bool ShowAlpha {
        get=>_hasAlpha;
        set{
            _hasAlpha=value;
            label_opacity.Visible=opacity_bar.Visible=opacity_numeric.Visible=value;
            // The opacity controls take the panel's right 54 pixels, so a width of 563 narrows the
            // panel to 509 when alpha shows. When alpha is hidden, the swap checkbox moves up into
            // opacity_numeric's row; when it shows, the checkbox sits at 176, below that row.
            checkbox_panel.Width=Width-(value?54:0);
            swap_axes_checkbox.Location=value?new(swap_axes_checkbox.Location.X,176):new(swap_axes_checkbox.Location.X,opacity_numeric.Location.Y);
        }
    }
    
    /// <summary>
    /// Write-only; it only toggles the checkbox's visibility.
    /// </summary>
    [DefaultValue(true)]
    public bool ShowSwapOption {set=>_swapVisible=swap_axes_checkbox.Visible=value;}
    
    [JsonPropertyName("isSwapped")]
    public bool IsSwapped {get=>_axesSwapped;set=>_axesSwapped=swap_axes_checkbox.Checked=value;}
    
    [JsonPropertyName("selectedColor")]
    public RgbaColor SelectedColor {
        get=>_color;
        set{
            _color=value;
            bravo_lock.BackColor=RgbaColor.ToDrawingColor(value);
        }
    }
    
    /// <summary>
    /// Raw plane components in the current space; RebuildAxes converts them from _colorSpace.
    /// </summary>
    public Vector3 Direction => prism.Components;
    
    [JsonPropertyName("direction")]
    public RgbColor Orientation {
        get=>prism.PickedColor;
        set{
            // Sets the plane and slider from the color, repaints alpha_lock with the current
            // opacity, then copies the values into the numeric boxes. It raises no EditorChanged.
            using var locker=CreateView(null,ControlStates.Updating);
            ApplyColor(value);
            alpha_lock.BackColor=RgbaColor.ToDrawingColor(new RgbaColor(value,ShowAlpha?opacity_bar.Value:1f));
            SyncNumericInputs();
        }
    }
    
    /// <summary>
    /// Alpha comes from the opacity bar only while ShowAlpha is on; otherwise it is 1.
    /// </summary>
    public RgbaColor OrientationColor => new RgbaColor(Orientation,ShowAlpha ? opacity_bar.Value : 1f);
    
    /// <summary>
    /// Order matters here: the plane takes the color first, and the slider then reads the ZValue
    /// and position the plane derived from it. The slider's AutoUpdate is off during both writes.
    /// </summary>
    private void ApplyColor(RgbColor p){
        prism.PickedColor=p;
        xray.AutoUpdate=false;
        xray.Value=prism.ZValue;
        xray.SetValues(_axesSwapped ? Vector3Helpers.SwapXY(prism.Position) : prism.Position);
        xray.AutoUpdate=true;
    }
    
    /// <summary>
    /// Takes one value per channel, ordered X, Y, Z. The slider channel's value goes to xray and
    /// ZValue, and the plane axes' values go to Position. Example: with the slider on Y and the
    /// plane on (Z, X), input (0.1, 0.5, 0.9) gives a slider value of 0.5 and a position of (0.9,
    /// 0.1).
    /// </summary>
    private void ApplyComponents(Vector3 P_1){
        xray.AutoUpdate=false;
        prism.AutoUpdate=false;
        Mode2 channel=xray.Channel;
        xray.Value=channel switch {
            Mode2.X => P_1.X,
            Mode2.Y => P_1.Y,
            Mode2.Z => P_1.Z,
            _=>throw new SwitchExpressionException(channel)
        };
        prism.ZValue=xray.Value;
        prism.Position=(prism.FirstAxis,prism.SecondAxis)switch {
            (Mode2.X,Mode2.Y)=>new(P_1.X,P_1.Y),
            (Mode2.X,Mode2.Z)=>new(P_1.X,P_1.Z),
            (Mode2.Y,Mode2.X)=>new(P_1.Y,P_1.X),
            (Mode2.Y,Mode2.Z)=>new(P_1.Y,P_1.Z),
            (Mode2.Z,Mode2.X)=>new(P_1.Z,P_1.X),
            (Mode2.Z,Mode2.Y)=>new(P_1.Z,P_1.Y),
            _=>throw new SwitchExpressionException((prism.FirstAxis,prism.SecondAxis))
        };
        xray.SetValues(_axesSwapped ? Vector3Helpers.SwapXY(prism.Position) : prism.Position);
        xray.AutoUpdate=true;
        prism.AutoUpdate=true;
    }
    
    /// <summary>
    /// Raised through RaiseEditorChanged after edits made in the control, not by setters such as
    /// Orientation.
    /// </summary>
    public event EventHandler<EventArgs> EditorChanged;
    
    /// <summary>
    /// The old color is read through _colorSpace before prism and xray switch space, and
    /// _colorSpace is updated last. Reordering these steps would convert the color from the wrong
    /// space.
    /// </summary>
    private void RebuildAxes(){
        Stage2 z=mode_combobox.SelectedValue;
        ColorSet set=ColorConversions.CreateColorSpace(z);
        _channelMasks=PackedFormat.GetComponentMasks(z);
        RgbColor p=ColorConversions.ToColorValue(_colorSpace,Direction);
        using var locker=CreateView(null,ControlStates.Updating);
        prism.ColorSpace=xray.ColorSpace=mode_combobox.SelectedValue;
        alpha_checked_radio.Text = set.First.Prefix + ":";
        bravo_checked_radio.Text = set.Second.Prefix + ":";
        charlie_checked_radio.Text = set.Third.Prefix + ":";
        string firstRange = $"{set.First.Descriptor.Alternate} {set.First.Magnitude}";
        TooltipManager.defaultInstance.SetTargetTooltipText(alpha_checked_radio,set.First.Descriptor.Suffix);
        TooltipManager.defaultInstance.SetTargetTextOnly(alpha_checked_radio,firstRange);
        string secondRange = $"{set.Second.Descriptor.Alternate} {set.Second.Magnitude}";
        TooltipManager.defaultInstance.SetTargetTooltipText(bravo_checked_radio,set.Second.Descriptor.Suffix);
        TooltipManager.defaultInstance.SetTargetTextOnly(bravo_checked_radio,secondRange);
        string thirdRange = $"{set.Third.Descriptor.Alternate} {set.Third.Magnitude}";
        TooltipManager.defaultInstance.SetTargetTooltipText(charlie_checked_radio,set.Third.Descriptor.Suffix);
        TooltipManager.defaultInstance.SetTargetTextOnly(charlie_checked_radio,thirdRange);
        FeatureFlags a,b,c;
        // Picks the slider channel c: the first channel if its mask is Primary (or Tertiary in
        // Hsl), else the second or third if that one is Primary, else Unassigned. a and b are the
        // other two channels in channel order.
        if(PackedFormat.GetFlags(_channelMasks.Item1)==Priority.Primary ||
            (z==Stage2.Hsl && PackedFormat.GetFlags(_channelMasks.Item1)==Priority.Tertiary)){
            (a,b,c)=(_channelMasks.Item2,_channelMasks.Item3,_channelMasks.Item1);
        }else{
            (a,b,c)=PackedFormat.GetFlags(_channelMasks.Item2)==Priority.Primary ? (_channelMasks.Item1,_channelMasks.Item3,_channelMasks.Item2) :
                PackedFormat.GetFlags(_channelMasks.Item3)==Priority.Primary ? (_channelMasks.Item1,_channelMasks.Item2,_channelMasks.Item3) : (_channelMasks.Item1,_channelMasks.Item2,FeatureFlags.Unassigned);
        }
        FeatureFlags a0,a1,a2;
        // With no primary channel, the plane takes channels one and two and the slider takes
        // channel three. Otherwise a stays first on the plane only when it is Tertiary, and in
        // every other case a and b trade places.
        if(c==FeatureFlags.Unassigned){
            a0=_channelMasks.Item1;
            a1=_channelMasks.Item2;
            a2=_channelMasks.Item3;
        }else{
            bool s=PackedFormat.GetFlags(a)==Priority.Tertiary;
            a0=s ? a : b;
            a1=s ? b : a;
            a2=c;
        }
        
        Mode2 a3=PackedFormat.GetChannelLayout(a0,z),a4=PackedFormat.GetChannelLayout(a1,z),a5=PackedFormat.GetChannelLayout(a2,z);
        // Checks the slider channel's radio and sets the plane axes while the slider's AutoUpdate
        // is off. _axesSwapped is then recomputed from the new axes rather than kept from before.
        _radios[(int)a5].Checked=true;
        xray.AutoUpdate=false;
        prism.SetAxes(a3,a4,false);
        swap_axes_checkbox.Checked=_axesSwapped=(int)prism.FirstAxis>(int)prism.SecondAxis;
        xray.Channel=a5;
        
        // The saved color is reapplied in the new space and also split into per-channel values for
        // the numeric boxes.
        ApplyColor(p);
        Vector3 bank=default;
        ColorConversions.SplitComponents(p,z,out bank.X,out bank.Y,out bank.Z);
        UpdateNumericInputs(bank);
        _colorSpace=z;
    }
    
    /// <summary>
    /// Ranges, decimal places and increments are set before the values, and each value is clamped
    /// to the new range because NumericUpDown rejects a Value outside Minimum..Maximum.
    /// CreateSaturating keeps huge floats within the decimal range.
    /// </summary>
    private void UpdateNumericInputs(Vector3 point){
        ColorSet set=ColorConversions.CreateColorSpace(AxisOrder);
        (CssLength,CssLength,CssLength) e=(set.First,set.Second,set.Third);
        NumericUpDown l=_axes[0],o=_axes[1],p=_axes[2];
        NumericUpDownHelper.SetFloatRange(l,e.Item1.Magnitude);
        NumericUpDownHelper.SetFloatRange(o,e.Item2.Magnitude);
        NumericUpDownHelper.SetFloatRange(p,e.Item3.Magnitude);
        l.Hexadecimal=o.Hexadecimal=p.Hexadecimal=false;
        UpdateIncrements(e);
        l.Value=MathHelper.Clamp(decimal.CreateSaturating(ChannelValue.Remap(point.X,e.Item1.Magnitude)),l.Minimum,l.Maximum);
        o.Value=MathHelper.Clamp(decimal.CreateSaturating(ChannelValue.Remap(point.Y,e.Item2.Magnitude)),o.Minimum,o.Maximum);
        p.Value=MathHelper.Clamp(decimal.CreateSaturating(ChannelValue.Remap(point.Z,e.Item3.Magnitude)),p.Minimum,p.Maximum);
    }
    
    /// <summary>
    /// Decimal places follow each channel's Precision, and the step follows the decimal places: 0
    /// gives 1, 1 gives 0.1, and any other count, such as 2 or 3, gives 0.01.
    /// </summary>
    private void UpdateIncrements((CssLength,CssLength,CssLength) с){
        var r=_axes[0];
        var c=_axes[1];
        var e=_axes[2];
        r.DecimalPlaces=с.Item1.Precision;
        c.DecimalPlaces=с.Item2.Precision;
        e.DecimalPlaces=с.Item3.Precision;
        r.Increment=r.DecimalPlaces switch {1=>0.1M,0=>1M,_=>0.01M};
        c.Increment=c.DecimalPlaces switch {1=>0.1M,0=>1M,_=>0.01M};
        e.Increment=e.DecimalPlaces switch {1=>0.1M,0=>1M,_=>0.01M};
    }
    
    /// <summary>
    /// Reads all three boxes as ratios, whichever one changed, and rebuilds the plane and slider
    /// from them.
    /// </summary>
    private void AxisNumeric_ValueChanged(object sender,EventArgs e){
        if(ControlStateHelper.IsActiveFlagSet(this))
            return;
        
        using var locker=CreateView(null,ControlStates.Updating);
        ApplyComponents(new Vector3((float)NumericUpDownHelper.GetRatio(_axes[0]),(float)NumericUpDownHelper.GetRatio(_axes[1]),(float)NumericUpDownHelper.GetRatio(_axes[2])));
        RaiseEditorChanged();
    }
    
    /// <summary>
    /// Maps the sender to an axis by its radio row. A sender that is not one of the three radios
    /// leaves axis null, and nothing happens.
    /// </summary>
    private void AxisRadio_CheckedChanged(object sender,EventArgs e){
        if(ControlStateHelper.IsActiveFlagSet(this))
            return;
        using var locker=CreateView(null,ControlStates.Updating);
        Mode2? axis;
        axis=null;
        if(sender==alpha_checked_radio)
            axis=Mode2.X;
        else if(sender==bravo_checked_radio)
            axis=Mode2.Y;
        else if(sender==charlie_checked_radio)
            axis=Mode2.Z;
        if(axis.HasValue) SelectSliderAxis(axis.Value);
    }
    
    /// <summary>
    /// Exchanges the slider channel with one of the plane's axes and carries the values across.
    /// Example: slider on Z at 0.3 and plane (X, Y) at (0.6, 0.2); choosing X gives the slider X at
    /// 0.6 and the plane (Z, Y) at (0.3, 0.2). Any axis that is not FirstAxis is handled as
    /// SecondAxis.
    /// </summary>
    private void SelectSliderAxis(Mode2 P_0){
        if(xray.Channel==P_0)
            return;
        
        Mode2 i=xray.Channel;
        float q=xray.Value;
        bool o=prism.FirstAxis==P_0;
        float u=o ? prism.Position.X : prism.Position.Y;
        xray.AutoUpdate=false;
        prism.AutoUpdate=false;
        xray.Channel=P_0;
        xray.Value=u;
        if(o){
            prism.SetAxes(i,null,false);
            prism.Position=new(q,prism.Position.Y);
        }else{
            prism.SetAxes(null,i,false);
            prism.Position=new(prism.Position.X,q);
        }
        prism.ZValue=u;
        // Swap state follows the int order of the new axes, as in RebuildAxes.
        swap_axes_checkbox.Checked=_axesSwapped=(int)prism.FirstAxis>(int)prism.SecondAxis;
        xray.SetValues(_axesSwapped ? Vector3Helpers.SwapXY(prism.Position) : prism.Position);
        xray.AutoUpdate=true;
        prism.AutoUpdate=true;
    }
    
    /// <summary>
    /// Its only caller, the Orientation setter, runs it inside an Updating scope.
    /// </summary>
    private void SyncNumericInputs(){
        NumericUpDownHelper.SetValueFromRatio(_axes[(int)xray.Channel],xray.Value);
        NumericUpDownHelper.SetValueFromRatio(_axes[(int)prism.FirstAxis],prism.Position.X);
        NumericUpDownHelper.SetValueFromRatio(_axes[(int)prism.SecondAxis],prism.Position.Y);
    }
    
    /// <summary>
    /// The alpha_lock swatch is refreshed with the current color and opacity before subscribers
    /// run.
    /// </summary>
    private void RaiseEditorChanged(){
        alpha_lock.BackColor=RgbaColor.ToDrawingColor(OrientationColor);
        EditorChanged?.Invoke(this,EventArgs.Empty);
    }
    
    /// <summary>
    /// Disposes the component container only on explicit disposal, then lets the base class release
    /// the child controls.
    /// </summary>
    protected override void Dispose(bool disposing){
        if(disposing && components!=null)
            components.Dispose();
        
        base.Dispose(disposing);
    }
    
    #region Designer
    /// <summary>
    /// Child controls built in InitializeComponent; _axes and _radios hold references to the
    /// numeric boxes and radios declared here.
    /// </summary>
    private FlagChoiceList mode_combobox;
    private PlanePicker prism;
    private ColorSpaceSlider xray;
    private NumericUpDown charlie_numeric;
    private NumericUpDown bravo_numeric;
    private NumericUpDown alpiha_numeric;
    private AlphaSlider opacity_bar;
    private NumericUpDown opacity_numeric;
    private Panel checkbox_panel;
    private CheckBox swap_axes_checkbox;
    private Label label_opacity;
    private Panel color_picker;
    private Label alpha_lock;
    private Label bravo_lock;
    private RadioButton charlie_checked_radio;
    private RadioButton bravo_checked_radio;
    private RadioButton alpha_checked_radio;
    /// <summary>
    /// Setup of the numeric boxes and the layout is batched between BeginInit/SuspendLayout and
    /// EndInit/ResumeLayout. opacity_bar is added to the control itself, while the other controls
    /// sit in checkbox_panel, so ShowAlpha can narrow the panel without covering the bar.
    /// </summary>
    private void InitializeComponent(){
        mode_combobox=new();
        prism=new();
        xray=new();
        charlie_numeric=new();
        alpiha_numeric=new();
        bravo_numeric=new();
        opacity_bar=new();
        opacity_numeric=new();
        checkbox_panel=new();
        swap_axes_checkbox=new();
        label_opacity=new();
        color_picker=new();
        bravo_lock=new();
        alpha_lock=new();
        charlie_checked_radio=new();
        bravo_checked_radio=new();
        alpha_checked_radio=new();
        ((System.ComponentModel.ISupportInitialize)charlie_numeric).BeginInit();
        ((System.ComponentModel.ISupportInitialize)alpiha_numeric).BeginInit();
        ((System.ComponentModel.ISupportInitialize)bravo_numeric).BeginInit();
        ((System.ComponentModel.ISupportInitialize)opacity_numeric).BeginInit();
        checkbox_panel.SuspendLayout();
        color_picker.SuspendLayout();
        SuspendLayout();
        mode_combobox.DrawBorder=false;
        mode_combobox.DrawShadow=false;
        mode_combobox.ShowItemImages=false;
        mode_combobox.AutoAdjustDropDown=true;
        mode_combobox.ShowSeparator=true;
        mode_combobox.NullText="";
        mode_combobox.DrawMode=DrawMode.OwnerDrawFixed;
        mode_combobox.HighlightFocus=false;
        mode_combobox.DropDownHeight=150;
        mode_combobox.DropDownStyle=ComboBoxStyle.DropDownList;
        mode_combobox.SeparatorText="";
        mode_combobox.TextIndent=0;
        mode_combobox.IntegralHeight=false;
        mode_combobox.ShowCheckMarks=false;
        mode_combobox.IsReadOnly=false;
        mode_combobox.ItemHeight=18;
        mode_combobox.HideIncompatible=false;
        mode_combobox.RefreshMode=PartKind.Suffix;
        mode_combobox.HorizontalAlignment= StringAlignment.Near;
        mode_combobox.VerticalAlignment= StringAlignment.Center;
        mode_combobox.ItemSpacing=0;
        mode_combobox.Location=new Point(7, 9);
        mode_combobox.DisableReferences=false;
        mode_combobox.Name="mode_combobox";
        mode_combobox.HeaderText="";
        mode_combobox.ShowHeader=false;
        mode_combobox.ShowFooter=false;
        mode_combobox.ShowGroups=false;
        mode_combobox.ShowTooltips=false;
        mode_combobox.Size=new(131,24);
        mode_combobox.SelectedFlags=Capabilities.All;
        mode_combobox.TabIndex=0;
        mode_combobox.CheckBaseColor=false;
        mode_combobox.AutoAdjustColorSpaceWidth=true;
        mode_combobox.ColorSpaceRepresented=null;
        mode_combobox.SelectedValue=default;
        mode_combobox.ColorSpaceMenuHighlightColor="";
        prism.AutoUpdate=true;
        prism.Anchor= AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        prism.Step = 0.01f;
        prism.Location=new Point(204, 10);
        prism.MinimumSize=new Size(48, 48);
        prism.Name="color_wheel";
        prism.ElementSize=new Size(300, 300);
        prism.TabIndex=10;
        prism.Text="colorWheel1";
        xray.AutoUpdate=true;
        xray.Anchor= AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
        xray.Step = 0.01f;
        xray.Location=new Point(148, 7);
        xray.Name="vertical_color_selector";
        xray.Orientation=Axis.Vertical;
        xray.ElementSize=new Size(46, 307);
        xray.TabIndex=9;
        xray.Text="verticalColorSelector";
        xray.Value=0.5F;
        charlie_numeric.Location=new Point(53, 80);
        charlie_numeric.Name="charlie_numeric";
        charlie_numeric.Size=new(85,23);
        charlie_numeric.TabIndex=4;
        alpiha_numeric.Location=new Point(53, 47);
        alpiha_numeric.Name="alpiha_numeric";
        alpiha_numeric.Size=new(85,23);
        alpiha_numeric.TabIndex=2;
        alpiha_numeric.Value=new(new int[]{5,0,0,0});
        bravo_numeric.Location=new Point(53, 113);
        bravo_numeric.Name="bravo_numeric";
        bravo_numeric.Size=new(85,23);
        bravo_numeric.TabIndex=6;
        opacity_bar.AutoUpdate=true;
        opacity_bar.Anchor= AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
        opacity_bar.Step = 0.01f;
        opacity_bar.Location=new Point(510, 7);
        opacity_bar.Name="opacity_bar";
        opacity_bar.Orientation=Axis.Vertical;
        opacity_bar.ElementSize=new Size(46, 307);
        opacity_bar.TabIndex=11;
        opacity_bar.Text="verticalColorSelector1";
        opacity_bar.Value=1f;
        opacity_numeric.DecimalPlaces=1;
        opacity_numeric.Location=new Point(53, 146);
        opacity_numeric.Name="opacity_numeric";
        opacity_numeric.Size=new(85,23);
        opacity_numeric.TabIndex=7;
        checkbox_panel.Anchor= AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        checkbox_panel.Controls.Add(swap_axes_checkbox);
        checkbox_panel.Controls.Add(label_opacity);
        checkbox_panel.Controls.Add(color_picker);
        checkbox_panel.Controls.Add(bravo_numeric);
        checkbox_panel.Controls.Add(charlie_checked_radio);
        checkbox_panel.Controls.Add(opacity_numeric);
        checkbox_panel.Controls.Add(charlie_numeric);
        checkbox_panel.Controls.Add(bravo_checked_radio);
        checkbox_panel.Controls.Add(alpiha_numeric);
        checkbox_panel.Controls.Add(alpha_checked_radio);
        checkbox_panel.Controls.Add(prism);
        checkbox_panel.Controls.Add(mode_combobox);
        checkbox_panel.Controls.Add(xray);
        checkbox_panel.Location=new Point(0, 0);
        checkbox_panel.Name="checkbox_panel";
        checkbox_panel.Size=new Size(509, 319);
        checkbox_panel.TabIndex=12;
        swap_axes_checkbox.AutoSize=true;
        swap_axes_checkbox.CheckAlign=ContentAlignment.MiddleRight;
        swap_axes_checkbox.Location=new Point(49, 176);
        swap_axes_checkbox.Name="opacity_lock_checkbox";
        swap_axes_checkbox.Size=new Size(90, 19);
        swap_axes_checkbox.TabIndex=8;
        swap_axes_checkbox.Text="Opacity Lock";
        swap_axes_checkbox.UseVisualStyleBackColor=true;
        swap_axes_checkbox.Visible=false;
        label_opacity.Location=new Point(12, 145);
        label_opacity.Name="la";
        label_opacity.Size=new Size(40, 24);
        label_opacity.TabIndex=14;
        label_opacity.Text="A:";
        label_opacity.TextAlign=ContentAlignment.MiddleRight;
        color_picker.Anchor= AnchorStyles.Bottom | AnchorStyles.Left;
        color_picker.BorderStyle=System.Windows.Forms.BorderStyle.FixedSingle;
        color_picker.Controls.Add(bravo_lock);
        color_picker.Controls.Add(alpha_lock);
        color_picker.Location=new Point(12, 203);
        color_picker.Name="color_picker";
        color_picker.Size=new Size(126, 106);
        color_picker.TabIndex=13;
        alpha_lock.Anchor= AnchorStyles.Left | AnchorStyles.Right;
        alpha_lock.BackColor=Color.Red;
        alpha_lock.Location=new Point(0, -1);
        alpha_lock.Name="alpha_lock";
        alpha_lock.Size=new Size(126, 54);
        alpha_lock.TabIndex=0;
        alpha_lock.Text="Backup";
        alpha_lock.TextAlign=ContentAlignment.MiddleCenter;
        bravo_lock.Anchor= AnchorStyles.Left | AnchorStyles.Right;
        bravo_lock.Location=new Point(0, 53);
        bravo_lock.Name="bravo_lock";
        bravo_lock.Size=new Size(126, 53);
        bravo_lock.TabIndex=1;
        bravo_lock.Text="Restore";
        bravo_lock.TextAlign=ContentAlignment.MiddleCenter;
        charlie_checked_radio.AutoSize=true;
        charlie_checked_radio.Location=new Point(8, 111);
        charlie_checked_radio.Name="axis_radio_2";
        charlie_checked_radio.TabIndex=5;
        charlie_checked_radio.TabStop=true;
        charlie_checked_radio.Text="Z:";
        charlie_checked_radio.TextAlign=ContentAlignment.MiddleRight;
        charlie_checked_radio.UseVisualStyleBackColor=true;
        bravo_checked_radio.AutoSize=true;
        bravo_checked_radio.Location=new Point(8, 78);
        bravo_checked_radio.Name="axis_radio_1";
        bravo_checked_radio.TabIndex=3;
        bravo_checked_radio.TabStop=true;
        bravo_checked_radio.Text="Y:";
        bravo_checked_radio.TextAlign=ContentAlignment.MiddleRight;
        bravo_checked_radio.UseVisualStyleBackColor=true;
        alpha_checked_radio.AutoSize=true;
        alpha_checked_radio.Location=new Point(8, 45);
        alpha_checked_radio.Name="axis_radio_0";
        alpha_checked_radio.TabIndex=1;
        alpha_checked_radio.TabStop=true;
        alpha_checked_radio.Text="X:";
        alpha_checked_radio.TextAlign= ContentAlignment.MiddleRight;
        alpha_checked_radio.UseVisualStyleBackColor=true;
        AutoScaleDimensions=new(7f,15f);
        AutoScaleMode=AutoScaleMode.Font;
        this.BackColor=Color.Transparent;
        Controls.Add(checkbox_panel);
        Controls.Add(opacity_bar);
        Name="color_selector2";
        ContainerSize=new(563,320);
        ((System.ComponentModel.ISupportInitialize)charlie_numeric).EndInit();
        ((System.ComponentModel.ISupportInitialize)alpiha_numeric).EndInit();
        ((System.ComponentModel.ISupportInitialize)bravo_numeric).EndInit();
        ((System.ComponentModel.ISupportInitialize)opacity_numeric).EndInit();
        checkbox_panel.ResumeLayout(false);
        checkbox_panel.PerformLayout();
        color_picker.ResumeLayout(false);
        ResumeLayout(false);
    }
    #endregion
}
