using System.Collections.Generic;
using System.Text.Json.Serialization;

public class AppSettings2 : RoamingSettings {
    private Measurement _mainWindowBounds = new(Keyword.Auto, Measurement.DefaultAmount, default(FontStyle2));
    private Measurement _secondaryWindowBounds = new(Keyword.Unset, Measurement.DefaultAmount, default(FontStyle2));
    private OrdinalInstanceDictionary<ValueEntry<DialogOutcome>>? _namedValues;

    [JsonPropertyName(nameof(MainWindowBounds))]
    public Measurement MainWindowBounds {
        get => _mainWindowBounds;
        set => EventBus.SetIfChangedCore<AppSettings2, Measurement, AppEventKind>(this, ref _mainWindowBounds, value, AppEventKind.MainWindowBoundsChanged, null, null, default(ChangeFlags), Decoder2.Decode(""), default(MaybeValue<HostServices>));
    }

    [JsonIgnore]
    public int MainWindowScale {
        get => MainWindowBounds.Amount.ToRoundedInt(default(RefPair<int?>), default(Axis), default(RefPair<int?>));
        set {
            var (target, _, style) = MainWindowBounds;
            int current = MainWindowScale;
            if (this.SetField(ref current, value, null, default(ChangeFlags), Decoder2.Decode(""))) {
                MainWindowBounds = new Measurement(target, Quantity.FromInt(value), style);
            }
        }
    }

    [JsonIgnore]
    public string MainWindowTitle {
        get => MainWindowBounds.Target.Text;
        set {
            var (target, amount, style) = MainWindowBounds;
            string current = target.Text;
            if (this.SetReferenceField(ref current, value, null, default(ChangeFlags), Decoder2.Decode(""), 0)) {
                MainWindowBounds = new Measurement(Keyword.FromTextValue(value), amount, style);
            }
        }
    }

    [JsonPropertyName(nameof(SecondaryWindowBounds))]
    public Measurement SecondaryWindowBounds {
        get => _secondaryWindowBounds;
        set => EventBus.SetProperty<AppSettings2, Measurement>(this, ref _secondaryWindowBounds, value, null, null, default(ChangeFlags), Decoder2.Decode(""), default(MaybeValue<HostServices>));
    }

    [JsonIgnore]
    public int SecondaryWindowScale {
        get => SecondaryWindowBounds.Amount.ToRoundedInt(default(RefPair<int?>), default(Axis), default(RefPair<int?>));
        set {
            var (target, _, style) = SecondaryWindowBounds;
            SecondaryWindowBounds = new Measurement(target, Quantity.FromInt(value), style);
        }
    }

    [JsonPropertyName(nameof(ConfirmExit))]
    public bool ConfirmExit { get; set; }

    [JsonPropertyName(nameof(MaxRecentItems))]
    public int MaxRecentItems { get; set; } = 10;

    [JsonPropertyName(nameof(ConfirmExitSetting))]
    public bool ConfirmExitSetting { get; set; } = true;
    [JsonIgnore]
    public bool ConfirmExitDB {
        get => ConfirmExitSetting;
        set => ConfirmExitSetting = value;
    }

    [JsonPropertyName(nameof(AutoSaveEnabled))]
    public bool AutoSaveEnabled { get; set; } = true;

    [JsonPropertyName(nameof(ShowWelcomeDialogEnabled))]
    public bool ShowWelcomeDialogEnabled { get; set; } = true;
    [JsonIgnore]
    public bool ShowWelcomeDialogDB {
        get => ShowWelcomeDialogEnabled;
        set => ShowWelcomeDialogEnabled = value;
    }

    [JsonPropertyName(nameof(UserProfile))]
    public TrayNotificationSettings UserProfile { get; set; } = new();

    [JsonPropertyName(nameof(TrayIconEnabled))]
    public bool TrayIconEnabled { get; set; }

    [JsonIgnore]
    public bool ShowTrayIconDB {
        get => TrayIconEnabled;
        set => TrayIconEnabled = value;
    }

    [JsonPropertyName(nameof(NamedValues))]
    public OrdinalInstanceDictionary<ValueEntry<DialogOutcome>> NamedValues {
        get => _namedValues ??= new OrdinalInstanceDictionary<ValueEntry<DialogOutcome>>();
        set => _namedValues = value;
    }

    public bool TryGetEntry(string key, out DialogOutcome? outcome) {
        outcome = null;
        if (((Dictionary<string, ValueEntry<DialogOutcome>>)NamedValues).TryGetValue(key, out var entry)) {
            outcome = entry.Value;
            return entry.IsRemovable;
        }
        return true;
    }

    public void SetEntry(string key, DialogOutcome outcome, bool isEnabled) {
        ((DefaultValueDictionary<string, ValueEntry<DialogOutcome>>)NamedValues)[key].Set(outcome, isEnabled);
    }

    public bool RemoveEntry(string key) {
        return ((Dictionary<string, ValueEntry<DialogOutcome>>)NamedValues).Remove(key);
    }
}
