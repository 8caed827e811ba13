// How the command line is read: unknown tokens (allowed, reported), options left out or hidden, and options named by
// the host's member names (GlobalOptions).
public class CommandLineSettings
{
    public bool AllowUnmatchedTokens { get; set; } = true;

    public bool ReportUnmatchedTokens { get; set; } = true;

    public string[] ExcludedOptions { get; set; }

    public string[] HiddenOptions { get; set; }

    public bool GlobalOptions { get; set; } = true;
}
