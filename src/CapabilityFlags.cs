using System;

// What a data entity does beyond holding values: track changes, raise error notifications, cache property values.
[Flags]
public enum CapabilityFlags
{
	None = 0,
	ChangeTracking = 1,
	ErrorNotifications = 2,
	PropertyCache = 4,
	Tracking = ChangeTracking,
	Validation = ErrorNotifications,
}
