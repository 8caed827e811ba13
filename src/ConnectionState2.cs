/// <summary>
/// Seven named states with distinct values from 0 to 6.
/// </summary>
public enum ConnectionState2
{
	Idle = 0,
	Connecting = 1,
	Connected = 2,
	Suspended = 3,
	Reconnecting = 4,
	Closing = 5,
	Closed = 6
}
