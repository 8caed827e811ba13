/*
 * Settings view state whose model accessors return the base class's stored models cast to
 * config-specific types. ConfigSection adds an entry list and an enabled flag, both serialized as
 * JSON properties.
 */
using System.Text.Json.Serialization;

public class SettingsBase : ViewState
{
    public SettingsBase() { }

    protected SettingsBase(ConfigSection section, ConfigEntries entries, ConfigOverrides overrides)
        : base(section, entries, overrides) { }

    public override ConfigSection GetStateModel() => (ConfigSection)stateModel;

    public override ConfigEntries GetEntryModel() => (ConfigEntries)entryModel;

    public override ConfigOverrides GetOutputModel() => (ConfigOverrides)outputModel;
}

public class ConfigSection : AnimationModel
{
    private EntryList entries;
    private bool enabled;

    [JsonPropertyName("")]
    public EntryList Entries
    {
        // When unset, each read returns a fresh empty list that is not stored in the field.
        get => entries ?? new EntryList();
        set => entries = value;
    }

    [JsonPropertyName("")]
    public bool Enabled2
    {
        get => enabled;
        set => enabled = value;
    }
}

public class ConfigEntries : EntryModel
{
}

public class ConfigOverrides : StateSink
{
}
