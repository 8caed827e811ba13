/// <summary>Which of the two vendor sites a link goes to.</summary>
public enum Option2
{
    Primary,
    Secondary,
}
