/*
 * Command result that adds an init-only step number, 1 by default and with no getter, and passes
 * an optional exit code override to the base.
 */
using System.CommandLine.Invocation;

public class StepResult : InvocationResultBase
{
    private readonly int step = 1;

    public StepResult(InvocationContext context, int step = 1, int? exitCode = null)
        : base(context, exitCode)
    {
        Step = step;
    }

    public int Step
    {
        init
        {
            step = value;
        }
    }
}
