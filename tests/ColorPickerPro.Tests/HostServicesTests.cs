using ColorPickerPro;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using Xunit;

[CollectionDefinition(nameof(HostServicesTests), DisableParallelization = true)]
public class HostServicesCollection;

// The host (AppLogger.Current) and the settings' flags are process-wide, so these tests run alone.
[Collection(nameof(HostServicesTests))]
public class HostServicesTests
{
    // The host with its machine folder under a temporary root; the settings it starts with make the log levels the
    // user store reads (LoggingSettings.Instance), as the program's DefaultAppSettings does.
    sealed class Host : AppLogger
    {
        private readonly DirectoryEntry machine;

        public Host(string machineFolder) : base([], new AppSettings4())
        {
            machine = new DirectoryEntry(FilePath.FromString(machineFolder), true);
            _ = Options.Logging;
        }

        public override DirectoryEntry MachineFolder => machine;
    }

    [Fact]
    public void TheResetFlagEmptiesTheMachineStoreAndStartsItsSettingsAfresh()
    {
        string folder = Directory.CreateTempSubdirectory("cpp-machine-").FullName;
        string kept = Path.Combine(folder, new AppSettings4().Configuration.FolderName);
        void Fill()
        {
            File.WriteAllText(Path.Combine(folder, "stale.json"), "{}");
            Directory.CreateDirectory(Path.Combine(folder, "cache"));
            File.WriteAllText(kept, "{}");
        }
        _ = new Host(folder);
        Fill();

        // Set before the settings are loaded, the flag waits for the load; set after it, it resets at once.
        AppSettings5.SetFlags(StorageLocation.Machine);
        var settings = AppSettings5.LoadAll<SettingsContainer, AppSettings, AppSettings2, RenderingSettings>();
        Assert.Equal(new[] { kept }, Directory.GetFileSystemEntries(folder));
        var machine = settings.Machine;
        Fill();
        AppSettings5.SetFlags(StorageLocation.Machine);
        Assert.Equal(new[] { kept }, Directory.GetFileSystemEntries(folder));
        Assert.NotSame(machine, settings.Machine);
        Directory.Delete(folder, true);
    }

    [Fact]
    public void AMachineStoreIsSavedAndLoadedBackAndACorruptFileIsRefused()
    {
        _ = new AppSettings4(); // the stores' serializer options are the app settings' (AppSettings4.Instance)
        string file = Path.Combine(Directory.CreateTempSubdirectory("cpp-settings-").FullName, "machine.json");
        var path = AppPath.FromLocatorValue(FilePath.FromString(file));
        // Written and read as AppSettings5.LoadAll and the stores' save do, at a path of our own: the stores' own file
        // names are hidden (src/SettingsClasses.cs:104).
        var options = Either<JsonSerializerOptions, JsonTypeInfo<PlainControl>>.Left(JsonSettingsBase.SerializerOptions);
        var saved = new PlainControl { HardwareAccelerationEnabled = false };
        saved.IntValues.Add("zoom", 4);
        // An update scope holds until it is disposed: one begun inside it is empty.
        var update = saved.BeginUpdate();
        Assert.IsNotType<DeferredAction>(saved.BeginUpdate());
        update.Dispose();
        Assert.IsType<DeferredAction>(saved.BeginUpdate());
        JsonHelper.SerializeToFile(saved, path, Either<JsonSerializerOptions, JsonTypeInfo>.Left(JsonSettingsBase.SerializerOptions));

        Assert.True(JsonHelper.DeserializeFromFile(path, out PlainControl? loaded, options));
        Assert.False(loaded!.HardwareAccelerationEnabled);
        Assert.Equal(4, loaded.IntValues["zoom"]);
        File.WriteAllText(file, "{ \"IntValues\": ");
        Assert.False(JsonHelper.DeserializeFromFile(path, out loaded, options));
        Directory.Delete(Path.GetDirectoryName(file)!, true);
        Assert.False(new RefreshOptions().HasCustomMode);
    }

    [Fact]
    public void AKeptWindowSizeIsRestoredNoLargerThanTheScreenAllows()
    {
        _ = new AppSettings4();
        var placement = new LayoutConstraints { WidthOverride = new RectangleValue<int>(0, 0, 400, 300) };
        placement.ComputeLayout(new SizeValue<int>(200, 200), new SizeValue<int>(2000, 2000), true,
            (int _, GenericPoint<int>? _, SizeValue<int> _) => new RectangleValue<int>(0, 0, 1000, 800), 0, out var size, out _, out _, out _);
        Assert.Equal(new SizeValue<int>(400, 300), size);
    }

    [Fact]
    public void AMissingLogFolderIsMadeAndOneThatCannotBeMadeIsRefused()
    {
        string root = Directory.CreateTempSubdirectory("cpp-logs-").FullName;
        var host = new Host(root);
        var logs = new DirectoryEntry(FilePath.FromString(Path.Combine(root, "logs")), true);
        host.LogDirectory = logs;
        Assert.True(Directory.Exists(Path.Combine(root, "logs")));

        File.WriteAllText(Path.Combine(root, "file"), "");
        host.LogDirectory = new DirectoryEntry(FilePath.FromString(Path.Combine(root, "file", "logs")), true);
        Assert.Same(logs, host.LogDirectory);
        Directory.Delete(root, true);
    }
}
