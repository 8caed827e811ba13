/*
 * Holds the host's startup options, each bound to a JSON property name taken from the args.Options
 * constants. The constructor turns AutoStart, ShowDialogs, ConfirmClose and UseDefaults on, leaves
 * AllowRestart off, sets the default log level from LogFilter.Default and enables the console.
 * AutoStart and UseDefaults are init-only, so they can be set only while the object is being
 * created or deserialized.
 */
using System.Text.Json.Serialization;
using ColorPickerPro.Rpc.Contracts;

public class HostOptions : OptionsBase
{
    private bool _autoStart;
    private bool _allowRestart;
    private bool _showDialogs;
    private bool _confirmClose;
    private bool _useDefaults;

    public HostOptions()
    {
        this._autoStart = true;
        this._showDialogs = true;
        this._confirmClose = true;
        this._useDefaults = true;
        this.DefaultLevel = LogFilter.Create( LogFilter.Default );
        this.UseConsole = true;
    }

    [JsonPropertyName( args.Options.AutoStart )]
    public bool AutoStart
    {
        get => this._autoStart;
        init => this._autoStart = value;
    }

    [JsonPropertyName( args.Options.AllowRestart )]
    public bool AllowRestart
    {
        get => this._allowRestart;
        set => this._allowRestart = value;
    }

    [JsonPropertyName( args.Options.ShowDialogs )]
    public bool ShowDialogs
    {
        get => this._showDialogs;
        set => this._showDialogs = value;
    }

    [JsonPropertyName( args.Options.ConfirmClose )]
    public bool ConfirmClose
    {
        get => this._confirmClose;
        set => this._confirmClose = value;
    }

    [JsonPropertyName( args.Options.UseDefaults )]
    public bool UseDefaults
    {
        get => this._useDefaults;
        init => this._useDefaults = value;
    }
}
