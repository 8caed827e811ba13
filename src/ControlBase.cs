using System.Drawing;
using System.Text.Json.Serialization;
using System.Windows.Forms;

public abstract class ControlBase : Control, IControlState
{
    private LoadState _controlState;

    protected ControlBase()
    {
    }

    ref LoadState IControlState.UiControlState => ref _controlState;

    [JsonPropertyName("")]
    public Size ElementSize
    {
        get => Size;
        set
        {
            if (Size != value)
                Size = value;
        }
    }
}
