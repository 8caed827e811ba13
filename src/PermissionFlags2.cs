public enum PermissionFlags2
{
	None = 0,
	Read = 1,
	Write = 2,
	Execute = 4,
	Delete = 8,
	Share = 16,
	Admin = 32,
	Audit = 64,
	Export = 128
}
