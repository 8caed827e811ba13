using System;
using System.Text.Json.Serialization;

/// <summary>
///     An item that carries a timestamp and a moment.
/// </summary>
public interface IMomentStamp : ITimestamp, INullableTimestamps, IScheduleWindow, IDateStamp, ICountdown {
	[JsonPropertyName("")]
	DateTime Moment {
		get;
		set;
	}

	public DateTime? GetMoment() {
		return Moment;
	}

	/// <summary>
	///     Sets the moment; a <see langword="null" /> value leaves it unchanged.
	/// </summary>
	public void SetMoment(DateTime? value) {
		if (value.HasValue) {
			Moment = value.Value;
		}
	}
}
