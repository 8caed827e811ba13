using System.Drawing;

// The fields of the sliders of src/ColorSliders.cs.

public abstract partial class SliderBase
{
    /// <summary>The value, 0…1.</summary>
    protected float sliderValue;

    /// <summary>Where the thumb is along the track, in pixels.</summary>
    protected int thumbPosition;

    protected Axis orientation = Axis.Horizontal;
}

public sealed partial class AlphaSlider
{
    private RgbColor color = RgbColor.Black;
}

public sealed partial class ColorSpaceSlider
{
    private Mode2 channel = Mode2.Hue;
    private float valueX;
    private float valueY;

    private Bitmap? cachedBitmap;
    private int cachedWidth;
    private int cachedHeight;
    private Mode2 cachedChannel;
    private float cachedValueX;
    private float cachedValueY;
    private Stage2 cachedColorSpace;
}
