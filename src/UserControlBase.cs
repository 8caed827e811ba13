using System.Drawing;
using System.Text.Json.Serialization;
using System.Windows.Forms;

public abstract class UserControlBase : UserControl, IControlState
{
    private LoadState _controlState;

    protected UserControlBase()
    {
    }

    ref LoadState IControlState.UiControlState => ref _controlState;

    [JsonPropertyName("")]
    public Size ContainerSize
    {
        get => Size;
        set
        {
            if (Size != value)
                Size = value;
        }
    }

    public ControlSuspendScope CreateView(bool? suppressDiff = null, ControlStates behaviorState = ControlStates.Default) => new(this, behaviorState, suppressDiff);
}
