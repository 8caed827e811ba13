/// <summary>
/// The host's configuration source, as the host exposes it (<see cref="AppHost2.Configuration"/>).
/// </summary>
public class ConfigSource
{
}

/// <summary>
/// The host's diagnostics environment (<see cref="AppHost2.Diagnostics"/>).
/// </summary>
public class EnvironmentInfo
{
}

/// <summary>
/// The host's telemetry sink (<see cref="AppHost2.Tracker"/>).
/// </summary>
public class TelemetrySink
{
}
