using System;
using System.Text.Json.Serialization;

/// <summary>
///     An item that carries a timestamp.
/// </summary>
public interface ITimestamp : INullableTimestamps, IScheduleWindow, IDateStamp, ICountdown {
	[JsonPropertyName("")]
	DateTime Timestamp {
		get;
		set;
	}

	public DateTime? GetTimestamp() {
		return Timestamp;
	}

	/// <summary>
	///     Sets the timestamp; a <see langword="null" /> value leaves it unchanged.
	/// </summary>
	public void SetTimestamp(DateTime? value) {
		if (value.HasValue) {
			Timestamp = value.Value;
		}
	}
}
