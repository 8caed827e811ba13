using System;

/// <summary>Which ends of a text are looked at.</summary>
[Flags]
public enum ValidationLevel
{
	None = 0,
	Start = 1,
}
