using System;
using System.Text.Json.Serialization;

/// <summary>
///     A schedule window with optional start and end times.
/// </summary>
public interface INullableTimestamps : IScheduleWindow {
	[JsonPropertyName("")]
	DateTime? StartedAt {
		get;
		set;
	}

	[JsonPropertyName("")]
	DateTime? EndedAt {
		get;
		set;
	}

	public DateTime? GetStartedAt() {
		return StartedAt;
	}

	public DateTime? GetEndedAt() {
		return EndedAt;
	}
}
