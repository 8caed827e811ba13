using System.CommandLine;
using System.CommandLine.Binding;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Hosting.Internal;
using Xunit;

public class CommandLineTests
{
    public class HostOptionsModel
    {
        [CliOption("--level", "-l", "")]
        public Microsoft.Extensions.Logging.LogLevel? MinimumLevel { get; set; }

        [CliOption("--quiet", "", "")]
        public bool IsQuiet { get; set; }
    }

    public static int Add(int first, [CliOption("--step", "", "")] int step = 1) => first + step;

    [Fact]
    public void TheHostsOptionsAreParsedAndBoundIntoItByMemberName()
    {
        var root = new RootCommand { TreatUnmatchedTokensAsErrors = false };
        var type = typeof(HostOptionsModel);
        TypeCommandBuilder.AddPropertySymbols(root, TypeCommandBuilder.GetOrderedArgumentProperties(type), TypeCommandBuilder.GetOrderedOptionProperties(type), true);
        var result = root.Parse("-l Debug --IsQuiet --unknown");
        var model = new HostOptionsModel();
        new ModelBinderCache(type).UpdateInstance<object>(model, new BindingContext(result));

        Assert.Equal(Microsoft.Extensions.Logging.LogLevel.Debug, model.MinimumLevel);
        Assert.True(model.IsQuiet);
        Assert.Equal(new[] { "--unknown" }, result.UnmatchedTokens);
    }

    [Fact]
    public void ACommandMethodRunsWithItsArgumentAndOptions()
    {
        var root = new RootCommand();
        root.AddCommand(CliCommandBase.GetCommand(new MethodCommandBuilder(typeof(CommandLineTests).GetMethod(nameof(Add)), new CommandAttribute { Label = "add" })));

        Assert.Equal(5, root.Invoke("add 2 --step 3"));
        Assert.Equal(3, root.Invoke("add 2"));
    }

    [Theory]
    [InlineData(new[] { "--log-dir", "C:/logs" }, true, "C:/logs")]
    [InlineData(new[] { "-d=C:/logs" }, true, "C:/logs")]
    [InlineData(new[] { "--log-dir" }, false, null)]
    [InlineData(new[] { "--log-directory", "x" }, false, null)]
    public void OptionsArePreReadFromTheRawCommandLine(string[] commandLine, bool found, string expected)
    {
        Assert.Equal(found, OptionMatcher.TryGetOptionValue(commandLine, out var value, new[] { "--log-dir", "-d", "" }));
        Assert.Equal(expected, value);
    }

    [Fact]
    public void AFlagWithAFalseValueIsNotSet()
    {
        Assert.True(OptionMatcher.HasFlag(new[] { "--quiet" }, false, new[] { "--quiet", "", "" }));
        Assert.False(OptionMatcher.HasFlag(new[] { "--quiet:false" }, false, new[] { "--quiet", "", "" }));
        Assert.False(OptionMatcher.HasFlag(new[] { "--quietly" }, false, new[] { "--quiet", "", "" }));
    }

    [Fact]
    public void TheHostIsBuiltOnTheGivenEnvironmentAndConfiguration()
    {
        string root = Path.GetTempPath();
        var environment = new HostingEnvironment { EnvironmentName = "Test", ApplicationName = "App", ContentRootPath = root, ContentRootFileProvider = new PhysicalFileProvider(root) };
        var configuration = new ConfigurationManager();
        configuration.AddInMemoryCollection(new Dictionary<string, string> { ["Given"] = "1" });

        var builder = new HostBuilderAdapter(environment, configuration);
        builder.ConfigureHostConfiguration(config => config.AddInMemoryCollection(new Dictionary<string, string> { ["Host"] = "2" }));
        builder.ConfigureAppConfiguration((context, config) => config.AddInMemoryCollection(new Dictionary<string, string> { ["App"] = context.HostingEnvironment.EnvironmentName }));
        builder.ConfigureServices((context, services) => services.AddSingleton(new StringWriter()));
        using IHost host = builder.Build();

        var hostConfiguration = host.Services.GetRequiredService<IConfiguration>();
        Assert.Equal("1", hostConfiguration["Given"]);
        Assert.Equal("2", hostConfiguration["Host"]);
        Assert.Equal("Test", hostConfiguration["App"]);
        Assert.Equal(root, host.Services.GetRequiredService<IHostEnvironment>().ContentRootPath);
        Assert.NotNull(host.Services.GetService<StringWriter>());
    }
}
