/// <summary>
/// What a notice card shows (passed along with <see cref="StateChangedEventArgs"/>).
/// </summary>
public struct CardData
{
}
