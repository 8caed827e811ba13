/*
 * Plain carriers for one command-line invocation and its hosting environment. CommandInput holds
 * the leftover tokens, the directives and the System.CommandLine InvocationContext.
 * AppHostEnvironment is a mutable IHostEnvironment whose values can be copied into a new
 * HostingEnvironment. ActionInvoker runs a stored delegate against its InvocationContext and
 * reports the exit code the delegate left there.
 */
using System;
using System.CommandLine.Invocation;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Hosting.Internal;

public class CommandInput {
    private readonly string[] tokens;
    private readonly string[] directives;
    private readonly InvocationContext context;

    public CommandInput(string[] tokens, string[] directives, InvocationContext context) {
        // Init accessors may be called from a constructor, so the values are fixed once
        // construction ends.
        Tokens = tokens;
        Directives = directives;
        Context = context;
    }

    [JsonPropertyName("UnrecognizedArgs")]
    public string[] Tokens {
        get => tokens;
        init => tokens = value;
    }

    [JsonPropertyName("SubArgsAfterDoubleDash")]
    public string[] Directives {
        get => directives;
        init => directives = value;
    }

    [JsonPropertyName("ParseResult")]
    public InvocationContext Context {
        get => context;
        init => context = value;
    }
}

public class AppHostEnvironment : IHostEnvironment {
    /// <summary>
    /// The strings start empty and the file provider starts null until a caller assigns them.
    /// </summary>
    private string environmentName = "";
    private string applicationName = "";
    private string contentRootPath = "";
    private IFileProvider contentRootFileProvider = null!;

    public string EnvironmentName {
        get => environmentName;

        set => environmentName = value;
    }

    public string ApplicationName {
        get => applicationName;

        set => applicationName = value;
    }

    public string ContentRootPath {
        get => contentRootPath;

        set => contentRootPath = value;
    }

    public IFileProvider ContentRootFileProvider {
        get => contentRootFileProvider;
        set => contentRootFileProvider = value;
    }

    /// <summary>
    /// Copies the four current values into a new HostingEnvironment; later changes to this object
    /// do not reach the copy, though both refer to the same file provider.
    /// </summary>
    public HostingEnvironment CreateHostingEnvironment() => new () {
        EnvironmentName = EnvironmentName,
        ApplicationName = ApplicationName,
        ContentRootPath = ContentRootPath,
        ContentRootFileProvider = ContentRootFileProvider
    };
}

public class ActionInvoker {
    private StepResult state = null!;

    private readonly InvocationContext invocation;
    private readonly Func<InvocationContext, Task> action;

    public ActionInvoker(InvocationContext invocation, Func<InvocationContext, Task> action) {
        Invocation = invocation;
        Action = action;
    }

    /// <summary>
    /// The delegate reports its result by writing ExitCode on the context, which is read only after
    /// the await finishes; if the delegate throws, the exception propagates and no code is
    /// returned.
    /// </summary>
    public async Task<int> InvokeAsync() {
        var context = Invocation;
        await Action.Invoke(context);
        return context.ExitCode;
    }

    [JsonPropertyName("FinalCommand")]
    public StepResult State {
        get => state;
        set => state = value;
    }

    [JsonPropertyName("ParseResult")]
    public InvocationContext Invocation {
        get => invocation;
        init => invocation = value;
    }

    [JsonPropertyName("Middleware")]
    public Func<InvocationContext, Task> Action {
        get => action;
        init => action = value;
    }
}
