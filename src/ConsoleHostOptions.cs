// The console host's options, looked up among the host's services (HostedCommandApp.ConsoleOptions).
public class ConsoleHostOptions
{
}
