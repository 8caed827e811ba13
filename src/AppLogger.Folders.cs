using System;

// The app's folders (job 27): the app and work folders, and the user (local), roaming, machine (common), temp and
// log folders, each made by the Create*Directory factories of AppLogger.CliOptions.cs unless the command line names it
// (ResolvePath). The temp and log folders can be set from the user settings unless the command line named them.
public abstract partial class AppLogger
{
    private static DirectoryEntry startDirectory;
    private DirectoryEntry baseDirectory;
    private DirectoryEntry developerDirectory;
    private DirectoryEntry userFolder;
    private DirectoryEntry roamingFolder;
    private DirectoryEntry machineFolder;
    private DirectoryEntry tempFolder;
    private DirectoryEntry logDirectory;
    private string userFolderOverride;
    private string roamingFolderOverride;
    private string machineFolderOverride;
    private string tempFolderOverride;
    private string logDirectoryOverride;

    public virtual DirectoryEntry BaseDirectory => baseDirectory ??= new DirectoryEntry(AppContext.BaseDirectory, true);

    public virtual DirectoryEntry DeveloperDirectory => developerDirectory ??= CreateBaseSubDirectory();

    public DirectoryEntry WorkFolder => startDirectory;

    public virtual DirectoryEntry UserFolder => userFolder ??= ResolvePath(CreateLocalDirectory, ref userFolderOverride, "", Decoder2.Decode(""), Decoder2.Decode(""), Decoder2.Decode(""));

    public virtual DirectoryEntry RoamingFolder => roamingFolder ??= ResolvePath(CreateRoamingDirectory, ref roamingFolderOverride, "", Decoder2.Decode(""), Decoder2.Decode(""), Decoder2.Decode(""));

    public virtual DirectoryEntry MachineFolder => machineFolder ??= ResolvePath(CreateCommonDirectory, ref machineFolderOverride, "", Decoder2.Decode(""), Decoder2.Decode(""), Decoder2.Decode(""));

    public virtual DirectoryEntry TempFolder
    {
        get => tempFolder ??= ResolvePath(CreateTempDirectory, ref tempFolderOverride, "", Decoder2.Decode(""), Decoder2.Decode(""), Decoder2.Decode(""));
        set
        {
            if (value != null && value.Exists)
            {
                tempFolder = value;
            }
        }
    }

    public string TempFolderOverride => tempFolderOverride;

    public DirectoryEntry LogDirectory
    {
        get => logDirectory ??= ResolvePath(() => new DirectoryEntry(FilePath.ToStringOrEmpty(FilePath.JoinString(((PathEntryBase)UserFolder).PathValue, Decoder2.Decode(""))), true), ref logDirectoryOverride, Decoder2.Decode(""), Decoder2.Decode(""), Decoder2.Decode(""), Decoder2.Decode(""));
        set
        {
            if (value == null)
            {
                return;
            }
            if (!value.Exists)
            {
                value.EnsureCreated(null, options: LayoutFlags.Silent);
            }
            if (value.Exists)
            {
                logDirectory = value;
            }
        }
    }

    public string LogDirectoryOverride => logDirectoryOverride;
}
