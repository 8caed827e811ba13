/*
 * Base for command results that carry an InvocationContext and an exit code, where an exit code
 * set explicitly overrides the one in the context.
 */
using System.CommandLine.Invocation;
using System.Text.Json.Serialization;

public abstract class InvocationResultBase
{
    protected int? ExitCodeOverride;

    protected InvocationResultBase(InvocationContext context, int? exitCode = null)
    {
        Context = context;
        ExitCodeOverride = exitCode;
    }

    [JsonPropertyName("")]
    public int ExitCode
    {
        get
        {
            // With no override, each get reads the context's exit code as it is now; any set fixes
            // the value from then on.
            return ExitCodeOverride ?? Context.ExitCode;
        }
        set
        {
            ExitCodeOverride = value;
        }
    }

    [JsonPropertyName("")]
    public InvocationContext Context { get; init; }
}
