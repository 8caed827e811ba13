/*
 * Holds the command-line and JSON-bound options of the logger host and the startup helpers that
 * use them. Before configuration, the prompt and quiet switches are read straight from the process
 * command line and cached; afterwards the stored field values win. Those switches and the options'
 * instance state decide whether a single-instance lock is taken and whether a duplicate process
 * may continue. The directory factories build per-user, shared, temp and base-relative paths,
 * switching to a developer tree when IsActive2 holds.
 */
using System;
using System.Collections.Generic;
using System.CommandLine;
using System.CommandLine.Parsing;
using Microsoft.Win32;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using ZLogger;
using Microsoft.Extensions.Configuration;
using System.Text.Json.Serialization;

public abstract partial class AppLogger : IHostConfiguration, Microsoft.Extensions.Logging.ILogger
{
    #region プロパティ

    [CliOption("", "", "")]
    [System.Text.Json.Serialization.JsonPropertyName("")]
    public bool IsLoaded
    {
        get => isLoaded;
        set => isLoaded = value;
    }
    [CliOption("", "", "")]
    [System.Text.Json.Serialization.JsonPropertyName("")]
    public bool IsPromptEnabled
    {
        get
        {
            if(isConfigured == false)
            {
                // Until configuration the command line is scanned only on the first call; the
                // result is stored in cachedPromptEnabled, so later calls reuse it, and a missing
                // value reads as false.
                return ((bool?)cachedPromptEnabled ?? (bool?)(cachedPromptEnabled = OptionMatcher.HasFlag(PlatformInfo.CommandLine, false, new[] { Decoder2.Decode(""), Decoder2.Decode(""), "" })))!.GetValueOrDefault();
            }
                return isPromptEnabled;
        }
        set => isPromptEnabled = value;
    }
    /// <summary>
    /// Since &amp;&amp; binds tighter than ||, this is true when IsDeveloper is set, or when
    /// AllowsDeveloper is set and the prompt flag is on.
    /// </summary>
    public virtual bool IsActive2 => Options.IsDeveloper || Options.AllowsDeveloper && IsPromptEnabled;
    [CliOption("", "", "")]
    [System.Text.Json.Serialization.JsonPropertyName("")]
    public bool IsQuiet
    {
        get
        {
            if(isConfigured == false)
            {
                // Same lazy command-line lookup as IsPromptEnabled, cached separately in
                // cachedQuiet.
                return ((bool?)cachedQuiet ?? (bool?)(cachedQuiet = OptionMatcher.HasFlag(PlatformInfo.CommandLine, false, new[] { Decoder2.Decode(""), Decoder2.Decode(""), "" })))!.GetValueOrDefault();
            }
            return isQuiet;
        }
        set => isQuiet = value;
    }
    [CliOption("", "", "")]
    [System.Text.Json.Serialization.JsonPropertyName("")]
    public bool IsStrict
    {
        get => isStrict;
        set => isStrict = value;
    }
    [CliOption("", "", "")]
    [System.Text.Json.Serialization.JsonPropertyName("")]
    public ulong Flags
    {
        get => flags;
        set => flags = value;
    }
    /// <summary>
    /// Splits the 64-bit Flags into halves: for Flags 0x0000000500000003, LowWord is 3 and HighWord
    /// is 5.
    /// </summary>
    public uint LowWord => (uint)Flags;
    public uint HighWord => (uint)(Flags >> 32);
    protected virtual string Prefix => RootName + Decoder2.Decode("");
    #endregion

    #region メソッド

    private bool TryAcquireInstance()
    {
        using var scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""));
        // The lock is skipped only in Shared mode without the quiet switch; quiet mode always
        // takes it, so quiet runs are checked for duplicates.
        if(Options.InstanceState != ProcessState.Shared || IsQuiet)
        {
            // The lock is kept in a field so it stays held after this method returns; its name
            // comes from Prefix, which derives from RootName.
            instanceLock = SingleInstanceLock.Acquire(Prefix, true);
            var duplicate = !instanceLock.Owned;
            isDuplicateInstance = duplicate;
            // Returns true when this process owns the lock; otherwise the subclass-overridable
            // duplicate handler decides whether startup goes on.
            return duplicate == false || this.OnDuplicateInstance();
        }
        return true;
    }
    protected virtual bool OnDuplicateInstance()
    {
        using var scope = EnterLogScope(Decoder2.Decode(""), Decoder2.Decode(""));
        // In Exclusive mode, or when quiet, a duplicate is refused after an error is logged; any
        // other mode lets it run alongside.
        if(Options.InstanceState == ProcessState.Exclusive || IsQuiet)
        {
            WriteLogWithFallback(ExecutablePath + Decoder2.Decode("") + (IsQuiet ? Decoder2.Decode("") : "") + Decoder2.Decode(""), LogLevel.Error, true, null, default, null, null);
            return false;
        }
        return true;
    }
    /// <inheritdoc />
    public virtual ValueSettingBase Host3 => host ?? throw new System.NotSupportedException();
    /// <inheritdoc />
    public virtual AppSettings5 Factory => factory ?? (factory = AppSettings5.LoadAll<AppSettings5, UserSettings, RoamingSettings, MachineSettings>(true, null, null, null, null));
    [CliOption("", "", "")]
    [System.Text.Json.Serialization.JsonPropertyName("")]
    public StorageLocation PrimaryTarget
    {
        get => primaryTarget;
        set => primaryTarget = value;
    }
    [CliOption("", "", "")]
    [System.Text.Json.Serialization.JsonPropertyName("")]
    public StorageLocation SecondaryTarget
    {
        get => secondaryTarget;
        set => secondaryTarget = value;
    }
    [CliOption("", "", "")]
    [System.Text.Json.Serialization.JsonPropertyName("")]
    public string Label
    {
        get => label;
        set => label = value;
    }
    protected virtual void OnHostCompleted(StorageLocation location)
    { }
    /// <summary>
    /// The optional code defaults to the type's default value and is converted by ResultCode2.ToInt
    /// before ending the process.
    /// </summary>
    public static void Exit(ResultCode2 code = default)
        => System.Environment.Exit(ResultCode2.ToInt(code));
    #endregion
    #region 静的メソッド

    /// <summary>
    /// Sets the shared statics once, before any instance exists, so logging before setup goes to a
    /// null logger and the start time and directory mark process launch.
    /// </summary>
    static AppLogger()
    {
        arguments = [];
        startTime = UnixTimestamp.UtcNow;
        startDirectory = DirectoryEntry.CurrentDirectory;
        logger = Microsoft.Extensions.Logging.Abstractions.NullLogger.Instance;
        wrappedLogger = NullCategoryLogger.Instance;
        isStarted = false;
    }
    private DirectoryEntry CreateBaseSubDirectory() => new(FilePath.JoinString(((PathEntryBase)BaseDirectory).PathValue, Decoder2.Decode("")), true);
    /// <summary>
    /// If the temp path cannot be found, the current working directory is used as is, without the
    /// ApplicationName2 and RootName subfolders.
    /// </summary>
    private DirectoryEntry CreateTempDirectory() => DirectoryEntry.TryGetTempPath(out var path) == false ? new(FilePath.FromString(System.IO.Directory.GetCurrentDirectory()), true) : new(FilePath.JoinString(FilePath.JoinString(FilePath.FromString(path), ApplicationName2), RootName), true);
    private DirectoryEntry CreateBaseSubDirectory2() => new(FilePath.JoinString(((PathEntryBase)BaseDirectory).PathValue, Decoder2.Decode("")), true);
    /// <summary>
    /// In developer mode the path ends in the current user name, so each user gets a separate
    /// folder under the developer directory.
    /// </summary>
    private DirectoryEntry CreateLocalDirectory() => new(IsActive2 ? FilePath.JoinString(FilePath.JoinString(FilePath.JoinString(((PathEntryBase)DeveloperDirectory).PathValue, Decoder2.Decode("")), Decoder2.Decode("")), System.Environment.UserName) : FilePath.JoinString(FilePath.JoinString(FilePath.FromSpecialFolder(Environment.SpecialFolder.LocalApplicationData), ApplicationName2), RootName), true);
    private DirectoryEntry CreateRoamingDirectory() => new(IsActive2 ? FilePath.JoinString(FilePath.JoinString(FilePath.JoinString(((PathEntryBase)DeveloperDirectory).PathValue, Decoder2.Decode("")), Decoder2.Decode("")), System.Environment.UserName) : FilePath.JoinString(FilePath.JoinString(FilePath.FromSpecialFolder(Environment.SpecialFolder.ApplicationData), ApplicationName2), RootName), true);
    /// <summary>
    /// Unlike the local and roaming folders, the developer branch here adds no user name, so all
    /// users share it.
    /// </summary>
    private DirectoryEntry CreateCommonDirectory() => new(IsActive2 ? FilePath.JoinString(FilePath.JoinString(((PathEntryBase)DeveloperDirectory).PathValue, Decoder2.Decode("")), Decoder2.Decode("")) : FilePath.JoinString(FilePath.JoinString(FilePath.FromSpecialFolder(Environment.SpecialFolder.CommonApplicationData), ApplicationName2), RootName), true);
    #endregion
}
