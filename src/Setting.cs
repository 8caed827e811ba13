/*
 * Holds persisted application settings and works out a window's starting layout from them.
 * SettingsContainer hands back the three settings objects kept by its base as their concrete
 * types. AppSettings and TraySettings are JSON-serialized property bags; their object and
 * collection members are created on first read, and most scalar setters store through
 * EventBus.SetProperty. LayoutConstraints.ComputeLayout combines stored rectangles, a caller's
 * default and maximum sizes and a caller-supplied validator into a size, position, mode and
 * rectangle.
 */
using System.Text.Json.Serialization;

public class SettingsContainer : AppSettings5
{
    public SettingsContainer()
    {
    }

    protected SettingsContainer(AppSettings user, AppSettings2 roaming, RenderingSettings machine)
        : base(user, roaming, machine)
    {
    }

    /// <summary>
    /// These are explicit casts of the base's stored objects, so a null field yields null and an
    /// object of another type throws InvalidCastException.
    /// </summary>
    public override AppSettings GetUserOptions()
        => (AppSettings)user;

    public override AppSettings2 GetServerOptions()
        => (AppSettings2)roaming;

    public override RenderingSettings GetTransportOptions()
        => (RenderingSettings)machine;
}

public class AppSettings : UserSettings
{
    [JsonPropertyName("")]
    public IgnoreCaseInstanceDictionary<StringList> PanelList
    {
        // The dictionary is created lazily, so reads never return null, and assigning null only
        // resets it to a new empty instance on the next read.
        get => field ??= new IgnoreCaseInstanceDictionary<StringList>();
        set => field = value;
    }

    [JsonPropertyName("")]
    public IgnoreCaseInstanceDictionary<LayoutConstraints> ItemList
    {
        get => field ??= new IgnoreCaseInstanceDictionary<LayoutConstraints>();
        set => field = value;
    }

    [JsonPropertyName("")]
    public TraySettings Tray
    {
        get => field ??= new TraySettings();
        set => field = value;
    }

    [JsonPropertyName("")]
    public ColorStyle Theme2
    {
        get;
        // The backing field is passed by reference to EventBus.SetProperty, which does the
        // storing; the other scalar setters follow the same pattern, except ShowOnStartup, which
        // uses the inherited SetField.
        set => EventBus.SetProperty(this, ref field, value, null, null, default(ChangeFlags), "", default(MaybeValue<HostServices>));
    }

    [JsonPropertyName("")]
    public SlotKind2 PrimaryDock
    {
        get;
        set => EventBus.SetProperty(this, ref field, value, null, null, default(ChangeFlags), "", default(MaybeValue<HostServices>));
    }

    [JsonPropertyName("")]
    public SlotKind2 SecondaryDock
    {
        get;
        set => EventBus.SetProperty(this, ref field, value, null, null, default(ChangeFlags), "", default(MaybeValue<HostServices>));
    }

    [JsonPropertyName("")]
    public Alias DisplayMode
    {
        get;
        set => EventBus.SetProperty(this, ref field, value, null, null, default(ChangeFlags), "", default(MaybeValue<HostServices>));
    } = Alias.Full;

    [JsonIgnore]
    public bool Animated
    {
        // This is a JSON-ignored boolean view of DisplayMode: any non-default mode reads as true,
        // and writing true always selects Full.
        get => DisplayMode != default;
        set => DisplayMode = value ? Alias.Full : default;
    }

    [JsonPropertyName("")]
    public bool StartHidden
    {
        get;
        set => EventBus.SetProperty(this, ref field, value, null, null, default(ChangeFlags), "", default(MaybeValue<HostServices>));
    } = true;

    [JsonPropertyName("")]
    public bool ShowOnStartup
    {
        get;
        set => SetField(ref field, value, null, default(ChangeFlags), "");
    } = true;
}

public sealed class TraySettings : LayoutConstraints
{
    [JsonPropertyName("")]
    public bool MinimizeToTrayStored { get; set; }

    [JsonIgnore]
    public bool MinimizeToTrayDB
    {
        get => MinimizeToTrayStored;
        set => MinimizeToTrayStored = value;
    }

    [JsonPropertyName("")]
    public bool CloseToTrayStored { get; set; }

    [JsonIgnore]
    public bool CloseToTrayDB
    {
        get => CloseToTrayStored;
        set => CloseToTrayStored = value;
    }
}

public class LayoutConstraints : JsonSettingsBase
{
    [JsonPropertyName("")]
    public RectangleValue<int>? WidthOverride { get; set; }

    [JsonPropertyName("")]
    public RectangleValue<int>? HeightOverride { get; set; }

    [JsonPropertyName("")]
    public SizeModeKind SizeMode { get; set; }

    [JsonPropertyName("")]
    public StateFlags Flags { get; set; }

    [JsonIgnore]
    public bool IsPinned
    {
        // Only the Pinned bit is read or changed, and the other bits of Flags are kept.
        get => (Flags & StateFlags.Pinned) != 0;
        set => Flags = value ? Flags | StateFlags.Pinned : Flags & ~StateFlags.Pinned;
    }

    /// <summary>
    /// savedSize stays null unless useSavedSize is set, and position is null when none is stored or
    /// derivable. newState is built from the base size and the position, or the origin when there
    /// is no position.
    /// </summary>
    public void ComputeLayout<T>(SizeValue<int> defaultSize, SizeValue<int> maxSize, bool useSavedSize,
        Func<T, GenericPoint<int>?, SizeValue<int>, RectangleValue<int>?> validator,
        T source,
        out SizeValue<int>? savedSize, out GenericPoint<int>? position, out SizeModeKind mode, out RectangleValue<int> newState)
    {
        savedSize = null;
        mode = SizeMode;

        var restoreMode = useSavedSize && SizeMode == SizeModeKind.RestoreAtStartUp;

        SizeValue<int> size;
        GenericPoint<int>? storedPosition;
        if (CoreHelpers.TryGetNullable(WidthOverride, out var widthRect))
        {
            size = widthRect.Size;
            storedPosition = widthRect.Position;
        }
        else
        {
            size = defaultSize;
            storedPosition = null;
        }

        SizeValue<int> restoredSize;
        GenericPoint<int>? restoredPosition;
        // HeightOverride is used only when saved sizes are requested and SizeMode is
        // RestoreAtStartUp; otherwise the base size and position come from WidthOverride or from
        // defaultSize.
        if (restoreMode && CoreHelpers.TryGetNullable(HeightOverride, out var heightRect))
        {
            restoredSize = heightRect.Size;
            restoredPosition = heightRect.Position;
        }
        else
        {
            restoredSize = size;
            restoredPosition = storedPosition;
        }

        var limitedSize = TransformFactory.Limit(restoredSize, maxSize);
        var validated = validator(source, restoredPosition, limitedSize);
        if (useSavedSize)
        {
            if (validated.HasValue)
            {
                // When the validator returns a rectangle, the size is capped to that rectangle's
                // size scaled by 0.95, then capped to maxSize again; for example, a 1000×800
                // result limits a 1200×900 size to at most 950×760.
                limitedSize = TransformFactory.Limit(
                    TransformFactory.Limit(limitedSize, TransformFactory.Scale(validated.Value.Size, 0.95)),
                    maxSize);
            }
            savedSize = limitedSize;
        }

        if (restoredPosition.HasValue)
        {
            position = restoredPosition;
        }
        else if (restoreMode && validated.HasValue)
        {
            // When no position is stored, restore mode takes the position from fitting the saved
            // size into the validator's rectangle.
            position = TransformFactory.Fit(validated.Value, savedSize.GetValueOrDefault(defaultSize), true).Position;
        }
        else
        {
            position = null;
        }

        // newState always uses the base size, not the restored or limited one.
        newState = new RectangleValue<int>(position ?? GenericPoint<int>.Origin(), size);
        if (useSavedSize)
        {
            mode = restoreMode ? SizeModeKind.RestoreAtStartUp : SizeMode;
        }
    }
}
