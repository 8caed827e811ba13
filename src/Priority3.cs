public enum Priority3 : byte
{
	Low = 0,
	Default = 0,
	Normal = 1,
	High = 2,
	Critical = 3
}
