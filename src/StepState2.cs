/// <summary>
/// LengthMismatch and ItemMismatch reuse the values of Second and Third.
/// </summary>
public enum StepState2
{
	First = 0,
	Second = 1,
	Third = 2,
	Fourth = 3,
	LengthMismatch = 1,
	ItemMismatch = 2
}
