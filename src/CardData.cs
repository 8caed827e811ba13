/// <summary>
/// What a notice card shows: its texts, its buttons and the window that owns it (src/TrialNoticeDialogs.cs,
/// passed along with <see cref="StateChangedEventArgs"/>).
/// </summary>
public struct CardData
{
    public string Title { get; set; }

    public string Subtitle { get; set; }

    public string Caption { get; set; }

    public string Footer { get; set; }

    public DialogIcon Style { get; set; }

    public object Payload { get; set; }
}
