public partial interface IProfileHolder
{
    SettingsContainer? Profile() => ProfileSettings;
}
