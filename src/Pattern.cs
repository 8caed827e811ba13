/// <summary>Two 16-bit values packed in one: the first in the upper and the second in the lower 16 bits.</summary>
public enum Pattern : uint
{
}
