using Microsoft.Extensions.Logging;
using Xunit;
using ZLogger;

public class LoggingTests
{
    private static string NewFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "cpp-log-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    [Fact]
    public async Task LogLinesAreWrittenToTheFileByTheChannelProcessor()
    {
        string file = Path.Combine(NewFolder(), "app.log");
        var options = new ZLoggerOptions();
        var processor = new ChannelLogProcessor(() => new FileStream(file, FileMode.Append, FileAccess.Write, FileShare.Read), options);
        var logger = new ZLoggerLogger("Test", processor, options, null);

        logger.LogInformation("first line");
        logger.LogWarning("second line");
        await processor.DisposeAsync();

        string[] lines = File.ReadAllLines(file);
        Assert.Equal(new[] { "first line", "second line" }, lines);
    }

    [Fact]
    public async Task ALogFileThatCannotBeOpenedIsReportedNotThrown()
    {
        string notAFolder = Path.Combine(NewFolder(), "file");
        File.WriteAllText(notAFolder, "");
        Exception? reported = null;
        var options = new ZLoggerOptions { InternalErrorLogger = ex => reported = ex };
        var processor = new ChannelLogProcessor(() => new FileStream(Path.Combine(notAFolder, "logs", "app.log"), FileMode.Append), options);
        var logger = new ZLoggerLogger("Test", processor, options, null);

        logger.LogError("lost");
        await processor.DisposeAsync();

        Assert.IsAssignableFrom<IOException>(reported);
    }

    [Fact]
    public void ConsoleLoggerWritesLevelCategoryAndMessage()
    {
        var saved = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            new ConsoleLogger("Cat").Log(LogLevel.Warning, new EventId(7), "state", null, (s, _) => "message " + s);
        }
        finally
        {
            Console.SetOut(saved);
        }
        string[] lines = output.ToString().Split("\r\n");
        int header = Array.FindIndex(lines, line => line.EndsWith("\tWarning\tCat\t7"));
        Assert.True(header >= 0);
        Assert.Equal("message state", lines[header + 1].TrimEnd());
    }

    [Fact]
    public void ExceptionChainIsFlattenedWithTheFormatSeparator()
    {
        var exception = new InvalidOperationException("outer", new TimeoutException("inner"));
        Assert.Equal("outer inner", ExceptionHelper.FlattenToString(exception, ExceptionFormat.MessageOnly));
        Assert.Equal("", ExceptionHelper.FlattenToString(null));
    }

    [Fact]
    public void MutexScopeThrowsDelayExceptionWhenTheMutexStaysHeld()
    {
        using var mutex = new Mutex();
        var held = new ManualResetEventSlim();
        var release = new ManualResetEventSlim();
        var holder = new Thread(() => { mutex.WaitOne(); held.Set(); release.Wait(); mutex.ReleaseMutex(); });
        holder.Start();
        held.Wait();
        try
        {
            Assert.Equal(TimeSpan.FromMilliseconds(50), Assert.Throws<DelayException>(() => new MutexLockScope(mutex, TimeSpan.FromMilliseconds(50))).Delay);
        }
        finally
        {
            release.Set();
            holder.Join();
        }
    }
}
