// The user store's run times and stage, under the names AppLogger reads (FlushRuntime, IsProduction).
public partial class UserSettings
{
    public int Stage { get; set; }

    public UnixTimestamp LastRun { get => Theme; set => Theme = value; }

    public UnixTimestamp FirstRun { get => FontStyle; set => FontStyle = value; }
}
