public partial interface IProfileHolder
{
    ApplicationBase Host { get; }

    SettingsContainer ProfileSettings { get; }

    /// <summary>
    /// The default implementation just returns ProfileSettings.
    /// </summary>
    SettingsContainer? Profile() => ProfileSettings;

    /// <summary>
    /// A no-op default, so implementers need not provide it.
    /// </summary>
    void __nda09a6f52469456d06526797(object sender)
    {
    }
}
