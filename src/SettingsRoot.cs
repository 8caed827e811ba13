/// <summary>
/// Abstract root for settings, combining ObservableModel2 with ILicenseHost and declaring no
/// members.
/// </summary>
public abstract class SettingsRoot : ObservableModel2, ILicenseHost
{
}
