/// <summary>The update check as the service layer keeps it (see <see cref="ReloadNotifier"/>).</summary>
public class SettingsStore : ReloadNotifier
{
}
