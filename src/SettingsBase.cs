/// <summary>
/// Abstract layer over SettingsRoot that adds no members of its own.
/// </summary>
public abstract class SettingsBase : SettingsRoot
{
}
