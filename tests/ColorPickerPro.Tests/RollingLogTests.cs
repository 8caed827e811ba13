using Microsoft.Extensions.Logging;
using Xunit;

public class RollingLogTests
{
    [Fact]
    public async Task LogLinesLandInTheCategoryRollingFileAndRollAtTheSizeLimit()
    {
        var folder = FilePath.FromString(Directory.CreateTempSubdirectory("cpp-roll-").FullName);
        // The file the provider resolves for a category and index: the category folder joined with the file name.
        string LogFile(int index) => FilePath.ToStringOrEmpty(FilePath.Concat(folder, FilePath.FromString($"Picker-{index}.log")));
        var options = new RollingFileLoggerOptions
        {
            FileNameFactory = (category, extension, date, index) => FilePath.FromString($"{category}-{index}.log"),
            CategoryFilePathFactory = _ => folder,
            RollingSizeLimit = ByteSize.FromLong(40),
        };
        foreach (string line in new[] { "a first line that fills the file to its limit", "second line" })
        {
            // Each run appends to the category's file and opens the next one once the last is full.
            var provider = new RollingCategoryFileLoggerProvider(new OptionsSource<RollingFileLoggerOptions> { Factory = _ => options });
            provider.CreateLogger("Picker").LogInformation(line);
            await provider.DisposeAsync();
        }

        Assert.Equal(new[] { "a first line that fills the file to its limit" }, File.ReadAllLines(LogFile(0)));
        Assert.Equal(new[] { "second line" }, File.ReadAllLines(LogFile(1)));
        File.Delete(LogFile(0));
        File.Delete(LogFile(1));
        Directory.Delete(FilePath.ToStringOrEmpty(folder), true);
    }
}
