using Microsoft.Extensions.Configuration;

public abstract partial class AppLogger
{
    // The configuration builder and options ConfigureSources adds the settings folders' JSON files with.
    private sealed class ConfigBuilderState
    {
        public IConfigurationBuilder Builder;

        public OutputOptions Settings;

        public void AddOptionalJsonFile(ErrorLevel? flags, DirectoryEntry directory) => AppLogger.AddOptionalJsonFile(Builder, Settings.FolderName, flags, directory);
    }
}
