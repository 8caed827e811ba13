using System.Text.Json.Serialization;

public class RenderingSettings : MachineSettings {
    [DefaultRootCommand]
    [JsonPropertyName(nameof(HardwareAccelerationEnabled))]
    public bool HardwareAccelerationEnabled { get; set; } = true;
    [JsonIgnore]
    public bool HardwareAccelerated {
        get => HardwareAccelerationEnabled;
        set => HardwareAccelerationEnabled = value;
    }
}
