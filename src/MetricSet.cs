/*
 * Six ByteSize readings from a native console query. Current fills a NativeMetrics struct through
 * the interop call.
 */
using System.Text.Json.Serialization;

public record struct MetricSet
{
	public static MetricSet Current
	{
		get
		{
			var metrics = new NativeMetrics();
			if (!ConsoleInterop.TryQueryMetrics(ref metrics))
			{
				// If the query fails, the result is default, with all six sizes at their default
				// values.
				return default;
			}
			return NativeMetrics.ToMetricSet(metrics);
		}
	}

	[JsonPropertyName("")]
	public ByteSize Primary { get; init; }

	[JsonPropertyName("")]
	public ByteSize Secondary { get; init; }

	[JsonPropertyName("")]
	public ByteSize Tertiary { get; init; }

	[JsonPropertyName("")]
	public ByteSize Quaternary { get; init; }

	[JsonPropertyName("")]
	public ByteSize Quinary { get; init; }

	[JsonPropertyName("")]
	public ByteSize Senary { get; init; }
}
