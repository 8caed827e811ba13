/// <summary>
/// Two 16-bit numbers packed into one value: the first in the upper half, the second in the lower half.
/// </summary>
public enum Pattern : uint
{
}
