public partial interface IProfileHolder
{
    ApplicationBase Host { get; }

    SettingsContainer ProfileSettings { get; }

    SettingsContainer? Profile() => ProfileSettings;
}
