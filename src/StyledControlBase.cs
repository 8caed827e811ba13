using System.Windows.Forms;

public abstract class StyledControlBase : ControlBase
{
    protected StyledControlBase(ControlStyles styles = ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint |
                                                  ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor |
                                                  ControlStyles.UserPaint) =>
        SetStyle(styles, true);

    protected override void OnLostFocus(EventArgs e)
    {
        base.OnLostFocus(e);
        Invalidate(true);
    }
}
