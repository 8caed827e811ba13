/// <summary>Where the drop-down of a <see cref="PopupComboBox"/> is in its opening and closing.</summary>
public enum PopupState
{
    None,
    DropDown,
    DroppedDown,
    Closing,
}
