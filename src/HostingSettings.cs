/*
 * Adds host-related settings and wrappers. HostingSettings extends AppSettings4 with quiet,
 * background and HostOptions values. HostedCommandInput pairs a copied CommandInput with an IHost.
 * ErrorInfo2 wraps an exception for reporting, and ContextualError also records the
 * InvocationContext in which it occurred.
 */
using System;
using Microsoft.Extensions.Hosting;

/// <summary>
/// Constructing one runs the AppSettings4 constructor, so if it is the first settings object it
/// becomes AppSettings4.Instance.
/// </summary>
public class HostingSettings : AppSettings4 {
    private readonly bool isQuiet;
    private readonly bool isBackground;
    private readonly HostOptions hostOptions;

    [System.Text.Json.Serialization.JsonPropertyName("EnvironmentMatchedExactlyOnce")]
    public bool IsQuiet {
        get => isQuiet;
        init => isQuiet = value;
    }

    public bool IsBackground => isBackground;

    public HostOptions HostOptions => hostOptions;
}

public class HostedCommandInput : CommandInput {
    private readonly IHost host;

    /// <summary>
    /// Copies the three values out of input, sharing its arrays and context by reference, and does
    /// not keep input itself; a null input throws NullReferenceException.
    /// </summary>
    public HostedCommandInput(CommandInput input, IHost host) : base(input.Tokens, input.Directives, input.Context) {
        this.host = host;
    }

    public IHost Host => host;
}

public class ErrorInfo2 {
    private readonly Exception error;
    private readonly bool isHandled;

    public ErrorInfo2(Exception error) {
        Error = error;
    }

    [System.Text.Json.Serialization.JsonPropertyName("Exception")]
    public Exception Error {
        get => error;
        init => error = value;
    }

    [System.Text.Json.Serialization.JsonPropertyName("IsTt")]
    public bool IsHandled {
        get => isHandled;
        init => isHandled = value;
    }

    public override string ToString() {
        // Defers to the exception's own text, and throws NullReferenceException if Error is null.
        return Error.ToString();
    }

    /// <summary>
    /// Wrap and Unwrap round-trip, so Unwrap(Wrap(e)) returns e; IsHandled stays false on the
    /// wrapped result.
    /// </summary>
    public static ErrorInfo2 Wrap(Exception exception) => new (exception);
    public static Exception Unwrap(ErrorInfo2 info) => info.Error;
}

public class ContextualError : ErrorInfo2 {
    private readonly System.CommandLine.Invocation.InvocationContext invocation;

    public ContextualError(Exception error, System.CommandLine.Invocation.InvocationContext invocation) : base(error) {
        Invocation = invocation;
    }

    public System.CommandLine.Invocation.InvocationContext Invocation {
        init => invocation = value;
    }
}
