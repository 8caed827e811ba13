using System;

/// <summary>
///     A time provider whose local time zone is always UTC.
/// </summary>
public class UtcTimeProvider : TimeProvider, IEnumeratorSource<UtcTimeProvider> {
	private static readonly UtcTimeProvider DefaultInstance = new UtcTimeProvider();

	public static UtcTimeProvider Default => DefaultInstance;

	public sealed override TimeZoneInfo LocalTimeZone => TimeZoneInfo.Utc;

	public UtcTimeProvider() {
	}
}
