/*
 * Command result that adds a level and a help flag to the base result; the level can be set only
 * by the constructor or an initializer and has no getter.
 */
using System.CommandLine.Invocation;
using System.Text.Json.Serialization;

public class LevelResult : InvocationResultBase
{
    private readonly int level;

    private bool showHelp;

    public LevelResult(InvocationContext context, int level = 0)
        : base(context, null)
    {
        Level = level;
    }

    public int Level
    {
        init
        {
            level = value;
        }
    }

    [JsonPropertyName("")]
    public bool ShowHelp
    {
        get
        {
            return showHelp;
        }
        set
        {
            showHelp = value;
        }
    }

    /// <summary>
    /// Compares the effective exit code, whether override or context, against one fixed value.
    /// </summary>
    public bool HasSpecialExitCode => ExitCode == 2147448695;
}
