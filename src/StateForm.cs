using System.Drawing;
using System.Text.Json.Serialization;
using System.Windows.Forms;

public class StateForm : Form, IControlState
{
    private LoadState _controlState;

    public StateForm()
    {
    }
    ref LoadState IControlState.UiControlState => ref _controlState;

    [JsonPropertyName("")]
    public Size WindowSize
    {
        get => Size;
        set
        {
            if (Size != value)
                Size = value;
        }
    }
}
