using System;

// A copy of ErrorInfo2 from src/HostingSettings.cs (not built yet), for UnhandledError; drop it when that file is built.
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
        return Error.ToString();
    }

    public static ErrorInfo2 Wrap(Exception exception) => new (exception);
    public static Exception Unwrap(ErrorInfo2 info) => info.Error;
}
